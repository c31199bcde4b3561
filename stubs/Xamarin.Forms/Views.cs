// Stands in for Xamarin.Forms' views, which no registry here serves. It draws nothing and lays nothing out:
// it keeps what the app sets and raises what the app listens to.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class VisualElement
    {
        public bool IsVisible { get; set; } = true;
    }

    public class View : VisualElement
    {
        public IList<GestureRecognizer> GestureRecognizers { get; } = new List<GestureRecognizer>();
    }

    public class GestureRecognizer { }

    public class TapGestureRecognizer : GestureRecognizer
    {
        public event EventHandler Tapped;
    }

    public class Layout : View
    {
        public IList<View> Children { get; } = new List<View>();
    }

    public class Grid : Layout { }

    public class StackLayout : Layout { }

    public class RelativeLayout : Layout { }

    public class Label : View
    {
        public string Text { get; set; }
    }

    public class Entry : View
    {
        public string Text { get; set; }
    }

    public class Button : View
    {
        public event EventHandler Clicked;
    }

    public class Image : View
    {
        public ImageSource Source { get; set; }
    }

    public class ImageSource
    {
        public string Resource { get; private set; }
        public Assembly Assembly { get; private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ImageSource FromResource(string resource) =>
            new ImageSource { Resource = resource, Assembly = Assembly.GetCallingAssembly() };
    }

    public class WebViewSource
    {
        public string Url { get; private set; }

        public static implicit operator WebViewSource(string url) => new WebViewSource { Url = url };
    }

    public class WebNavigatingEventArgs : EventArgs { }

    public class WebNavigatedEventArgs : EventArgs { }

    public class WebView : View
    {
        WebViewSource source;

        public event EventHandler<WebNavigatingEventArgs> Navigating;
        public event EventHandler<WebNavigatedEventArgs> Navigated;

        public WebViewSource Source
        {
            get => source;
            // Raises Navigating and Navigated at once and loads nothing, where Xamarin.Forms
            // raises them as the page actually loads.
            set
            {
                source = value;
                Console.WriteLine("web: " + value.Url);
                Navigating?.Invoke(this, new WebNavigatingEventArgs());
                Navigated?.Invoke(this, new WebNavigatedEventArgs());
            }
        }
    }

    public class Easing
    {
        public static readonly Easing SpringIn = new Easing();
    }

    public class ProgressBar : View
    {
        public double Progress { get; set; }

        /// <summary>
        /// Sets Progress at once and ignores length and easing, where Xamarin.Forms animates the
        /// bar over length milliseconds.
        /// </summary>
        public Task<bool> ProgressTo(double value, uint length, Easing easing)
        {
            Progress = value;
            return Task.FromResult(true);
        }
    }

    public static class DependencyService
    {
        static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public static void Register<T, TImpl>() where TImpl : T, new() => services[typeof(T)] = new TImpl();

        public static T Get<T>() where T : class => services.TryGetValue(typeof(T), out var service) ? (T)service : null;
    }

    public static class Device
    {
        public const string Android = "Android";
        public const string iOS = "iOS";

        public static string RuntimePlatform { get; set; }

        public static void OpenUri(Uri uri) => Console.WriteLine("open: " + uri);

        /// <summary>
        /// Runs the action at once on the calling thread, where Xamarin.Forms queues it to the UI
        /// thread.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action) => action();
    }
}
