// Stands in for Plugin.MediaManager, which no registry here serves: the phone's player. Play(url, type) opens the
// URL and reports Playing when it answers with success, else Error; each status prints "player: STATUS URL".
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Plugin.MediaManager.Abstractions;
using Plugin.MediaManager.Abstractions.Enums;
using Plugin.MediaManager.Abstractions.EventArguments;

namespace Plugin.MediaManager
{
    public static class CrossMediaManager
    {
        public static IMediaManager Current { get; } = new MediaManagerImplementation();
    }

    public class MediaManagerImplementation : IMediaManager
    {
        string url;

        public event EventHandler<StatusChangedEventArgs> StatusChanged;

        public async Task Play(string url, MediaFileType fileType)
        {
            this.url = url;
            MediaPlayerStatus status;
            try
            {
                using (var http = new HttpClient())
                using (var response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
                    status = response.IsSuccessStatusCode ? MediaPlayerStatus.Playing : MediaPlayerStatus.Error;
            }
            catch (Exception)
            {
                status = MediaPlayerStatus.Error;
            }
            await Raise(status);
        }

        public Task Play() => Raise(MediaPlayerStatus.Playing);

        /// <summary>
        /// Pause and Stop only print and raise their status, with no playback to halt, unlike the
        /// library, whose player pauses or stops the media.
        /// </summary>
        public Task Pause() => Raise(MediaPlayerStatus.Paused);

        public Task Stop() => Raise(MediaPlayerStatus.Stopped);

        Task Raise(MediaPlayerStatus status)
        {
            Console.WriteLine($"player: {status} {url}");
            StatusChanged?.Invoke(this, new StatusChangedEventArgs(status));
            return Task.CompletedTask;
        }
    }
}

namespace Plugin.MediaManager.Abstractions
{
    public interface IMediaManager
    {
        event EventHandler<StatusChangedEventArgs> StatusChanged;
        Task Play(string url, MediaFileType fileType);
        Task Play();
        Task Pause();
        Task Stop();
    }
}

namespace Plugin.MediaManager.Abstractions.Enums
{
    public enum MediaFileType { Audio, Video }

    public enum MediaPlayerStatus { Stopped, Paused, Playing, Buffering, Failed, Error }
}

namespace Plugin.MediaManager.Abstractions.EventArguments
{
    public class StatusChangedEventArgs : EventArgs
    {
        public StatusChangedEventArgs(MediaPlayerStatus status) => Status = status;

        public MediaPlayerStatus Status { get; }
    }
}
