/*
 * Runs the whole app in this process and checks it by what it prints. Each test sends Console.Out
 * to a StringWriter and may start ChannelServer on a free port as HttpClient's proxy. It then
 * starts the app as the host does and drives it with Program.Do. Work that ends after a command,
 * such as the channel fetch or the player's request, is awaited by polling Output. The app,
 * DependencyService, Page.Alerts, the proxy and the console are process-wide, so tests run one at
 * a time.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ElvoVia.Host;
using ElvoVia.Pages;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElvoVia.Tests
{
    // Each test starts the app as the host does and drives it with the host's commands, reading what it prints.
    public class AppTests : IDisposable
    {
        /// <summary>
        /// Must equal the App assembly's version that the host's Screen reports, or Home sees an
        /// update.
        /// </summary>
        const string AppVersion = "1.0.0.0";
        /// <summary>
        /// The channel config sends this URL, and ChannelServer answers it from live/elvovia.m3u8.
        /// </summary>
        const string Stream = "http://stream.example/live/elvovia.m3u8";
        const string PlayStore = "https://play.google.com/store/apps/details?id=com.example.tvapp&hl=en";
        readonly TextWriter console = Console.Out;
        readonly StringWriter output = new StringWriter();
        TcpListener server;

        public AppTests() => Console.SetOut(output);

        public void Dispose()
        {
            server?.Stop();
            Console.SetOut(console);
        }

        string Output
        {
            get
            {
                // Console.SetOut wraps the writer in a synchronized writer that locks itself, so
                // this lock keeps a print from another thread out during the read.
                lock (Console.Out)
                    return output.ToString();
            }
        }

        // ChannelServer answers for stream.example with this channel config and a stream at Stream.
        void Serve(string version, string streamUrl)
        {
            var www = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(www, "xmlstream/decoded"));
            Directory.CreateDirectory(Path.Combine(www, "live"));
            // The config carries the stream URL in base64, and the app must decode it to reach
            // Stream.
            var url = Convert.ToBase64String(Encoding.UTF8.GetBytes(streamUrl));
            File.WriteAllText(Path.Combine(www, "xmlstream/decoded/androidenc-channel.json"),
                $"{{\"stream\": {{\"elvovia\": [{{\"url\": \"{url}\", \"version\": \"{version}\"}}]}}}}");
            // Any path without a file, such as live/gone.m3u8, gets 404, which the stub player
            // turns into Error.
            File.WriteAllText(Path.Combine(www, "live/elvovia.m3u8"), "#EXTM3U\n");
            // Port 0 lets the system choose a free port, which LocalEndpoint then carries into the
            // proxy address.
            server = ChannelServer.Server.Start(www, 0);
            // Applies to every HttpClient built later without its own proxy, including the app's
            // and the stub player's.
            HttpClient.DefaultProxy = new WebProxy("http://" + server.LocalEndpoint);
        }

        // As on the phone's main thread, and not under the test runner's context that waits for every async handler.
        static App Start()
        {
            // With no context, the handlers' continuations run on the thread pool, and a command
            // returns at its first await.
            SynchronizationContext.SetSynchronizationContext(null);
            return Program.Start();
        }

        static void Do(params string[] commands)
        {
            foreach (var command in commands)
                Program.Do(command);
        }

        /// <summary>
        /// Polls for up to ten seconds; on timeout the failure shows everything printed so far.
        /// </summary>
        void WaitFor(Func<bool> condition) => Assert.True(SpinWait.SpinUntil(condition, 10000), Output);

        // Home fetches the channel config as it starts: a tap on TV does nothing until it has the stream.
        void OpenTv() => WaitFor(() => Program.Do("tap tv_clicked") && Output.Contains("page: VideoView"));

        [Fact]
        public void StartShowsHomeInLandscape()
        {
            Start();

            Assert.IsType<Home>(Program.Top);
            Assert.Contains("orientation: landscape", Output);
        }

        /// <summary>
        /// Runs twice to check that a second visit behaves as the first. The first tap pauses and
        /// shows Play.png, the second resumes, and back stops the player, shows an interstitial and
        /// returns to Home.
        /// </summary>
        [Fact]
        public void TvPlaysTheDecodedStreamPausesAndStopsOnBack()
        {
            Serve(AppVersion, Stream);
            Start();

            for (var time = 0; time < 2; time++)
            {
                OpenTv();
                WaitFor(() => Output.Contains("player: Playing " + Stream));
                Do("tap PlayClicked", "show");
                Assert.Contains("player: Paused " + Stream, Output);
                Assert.Contains("status: Image ElvoVia.Buttons.Play.png", Output);
                output.GetStringBuilder().Clear();
                Do("tap PlayClicked", "back");
                Assert.Contains("player: Playing " + Stream, Output);
                Assert.Contains("player: Stopped " + Stream, Output);
                Assert.Contains("ad: interstitial", Output);
                Assert.IsType<Home>(Program.Top);
                output.GetStringBuilder().Clear();
            }

            // Left paused, the next visit still plays, and its first tap pauses.
            OpenTv();
            WaitFor(() => Output.Contains("player: Playing " + Stream));
            Do("tap PlayClicked", "back");
            output.GetStringBuilder().Clear();
            OpenTv();
            WaitFor(() => Output.Contains("player: Playing " + Stream));
            Do("tap PlayClicked", "back");
            // Output was cleared after the previous visit, so this Paused comes from this visit's
            // first tap.
            Assert.Contains("player: Paused " + Stream, Output);
        }

        /// <summary>
        /// A version other than AppVersion brings up the update alert, and Ok is its accept button.
        /// </summary>
        [Fact]
        public void OtherVersionAsksToUpdateAndOpensThePlayStore()
        {
            Serve("2.0.0.0", Stream);
            Start();

            // Waited for, since the alert follows the config fetch that Home starts.
            WaitFor(() => Output.Contains("alert: Application Update: There is an update available, Please update. [Ok, Cancel]"));
            Do("press Ok");
            WaitFor(() => Output.Contains("open: " + PlayStore));
        }

        /// <summary>
        /// No file backs this stream, so ChannelServer answers 404 and the stub player reports
        /// Error.
        /// </summary>
        [Fact]
        public void StreamThatCannotBeOpenedShowsTheErrorAndReturnsHome()
        {
            Serve(AppVersion, "http://stream.example/live/gone.m3u8");
            Start();

            OpenTv();
            WaitFor(() => Output.Contains("error: Link Temporarily Not Available!") && Program.Top is Home);
        }

        [Fact]
        public void ContactUsEmailsTheFormAndClearsIt()
        {
            Start();

            // First, Last, Email, Number and Message are the contact page's x:Name entries.
            Do("tap contactus_clicked", "type First Ann", "type Last Lee", "type Email ann@example.org", "type Number 555",
                "type Message Hello", "tap btn_submit_clicked", "show");
            Assert.Contains("email: to info@contact.example, subject ContactUs ElvoVia\nFirstName: Ann\nLastName: Lee\n\n"
                + "Email: ann@example.org\nPhone: 555\n\nMessage: \nHello\n", Output);
            foreach (var field in new[] { "First", "Last", "Number", "Message" })
                Assert.Contains($"  {field}: RoundedEntry \"\"\n", Output);
        }

        [Fact]
        public void ContactUsWithARequiredFieldEmptySendsNothing()
        {
            Start();

            Do("tap contactus_clicked", "type First Ann", "type Email ann@example.org", "tap btn_submit_clicked");
            Assert.Contains("alert: Validation Error: Please fill required fields. [Re-try]", Output);
            Assert.DoesNotContain("email:", Output);
        }

        [Fact]
        public void FollowUsOpensEachPageInWebviewsAgainAfterBack()
        {
            Start();

            Do("tap followus_clicked");
            Assert.IsType<FollowUs>(Program.Top);
            for (var time = 0; time < 2; time++)
            {
                Do("tap facebook_clicked", "show");
                Assert.IsType<Webviews>(Program.Top);
                Assert.Contains("webview: WebView https://www.facebook.com/example.channel/\n", Output);
                Assert.Contains("label: Label \"Facebook\"\n", Output);
                // Hidden once the stub WebView has raised Navigated, which it does as soon as its
                // Source is set.
                Assert.Contains("progress: ProgressBar hidden\n", Output);
                Do("back");
                Assert.IsType<FollowUs>(Program.Top);
                output.GetStringBuilder().Clear();
            }
        }

        [Fact]
        public void RateUsOpensTheAndroidPlayStorePage()
        {
            Start();

            Do("tap rateus_clicked", "show");
            Assert.Contains("webview: WebView " + PlayStore + "\n", Output);
            Assert.Contains("label: Label \"Rate Us\"\n", Output);
        }

        [Fact]
        public void HomeRadioSaysComingSoon()
        {
            Start();

            Do("tap radio_clicked");
            Assert.Contains("alert: Coming soon...:  [Ok]", Output);
            Assert.IsType<Home>(Program.Top);
        }

        [Fact]
        public void RadioPlaysPausesSharesAndGoesBack()
        {
            var app = Start();
            // Pushed directly, because Home's radio button only shows an alert; the stub push runs
            // Radio's appearing at once, before the portrait check.
            app.MainPage.Navigation.PushModalAsync(new Radio("http://radio.example/live"));

            Assert.Contains("orientation: portrait", Output);
            Do("tap PlayPause_Clicked", "show");
            Assert.Contains("media: play http://radio.example/live", Output);
            Assert.Contains("playpause: Image ElvoVia.Images.btn_pause.png\n", Output);
            Assert.Contains("labelLoading: Label \"Playing...\"\n", Output);
            Do("tap PlayPause_Clicked", "show");
            Assert.Contains("media: pause http://radio.example/live", Output);
            Assert.Contains("labelLoading: Label \"Playing...\" hidden", Output);
            Do("tap ShareClicked");
            Assert.Contains("share: Mellerio Radio | Share Mellerio Radio with your Friends. | https://play.google.com/store/apps/details?id=com.example.tvapp", Output);
            Do("back");
            Assert.Contains("ad: interstitial", Output);
            Assert.IsType<Home>(Program.Top);
        }
    }
}
