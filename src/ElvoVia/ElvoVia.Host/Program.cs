// The phone's part and no more: stands in for the app's Android head (its activity and the device services that
// it registers) and for the phone's screen and keys, which are read as commands from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xamarin.Forms;

namespace ElvoVia.Host
{
    public static class Program
    {
        /// <summary>
        /// Only fields declared on the object's own class, private or internal: Tree reads the
        /// hidden fields behind events such as Clicked, and Named reads the page's x:Name fields.
        /// </summary>
        const BindingFlags DeclaredFields = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static App Start()
        {
            // Set before App is built, so the pages it creates see Android.
            Device.RuntimePlatform = Device.Android;
            // Registered before App too, since DependencyService.Get gives null for an
            // unregistered type.
            DependencyService.Register<IOrientation, Orientation>();
            DependencyService.Register<IScreen, Screen>();
            DependencyService.Register<IAdInterstitial, AdInterstitial>();
            var app = new App();
            // Nothing else raises the first page's appearing here, so Start does.
            app.MainPage.SendAppearing();
            return app;
        }

        static void Main()
        {
            Start();
            string line;
            do
                Thread.Sleep(500);  // the time a person takes: what the last command started, such as a request, ends
            while ((line = Console.ReadLine()) != null && Do(line));
        }

        /// <summary>
        /// Modal pages stack above MainPage, so the last one pushed is the one shown.
        /// </summary>
        public static Page Top => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() ?? Application.Current.MainPage;

        // Does one command on the page on top; false when it ends the app.
        public static bool Do(string line)
        {
            // Splits at the first space only: "type Message Hello there" gives "type" and "Message
            // Hello there", and an empty line gives "" and the help text.
            var words = line.Trim().Split(new[] { ' ' }, 2);
            var arg = words.Length > 1 ? words[1] : "";
            var page = Top;
            switch (words[0])
            {
                case "tap":
                    // Reads every element's declared fields as delegates, which finds the handlers
                    // the XAML loader wired into events. The first one holding a method named arg
                    // is invoked whole, with its element as sender, so any other handler on that
                    // event runs too.
                    var (view, handler) = Tree(page).SelectMany(v => v.GetType().GetFields(DeclaredFields).Select(f => (v, f.GetValue(v) as Delegate)))
                        .FirstOrDefault(h => h.Item2 != null && h.Item2.GetInvocationList().Any(d => d.Method.Name == arg));
                    if (handler == null)
                        Console.WriteLine("nothing to tap: " + arg);
                    else
                        handler.DynamicInvoke(view, EventArgs.Empty);
                    break;
                case "type":
                    var nameAndText = arg.Split(new[] { ' ' }, 2);
                    // An unknown name gives a default tuple with a null View, so the pattern
                    // fails; "type First" with no text clears the field.
                    if (Named(page).FirstOrDefault(v => v.Name == nameAndText[0]).View is Entry entry)
                        entry.Text = nameAndText.Length > 1 ? nameAndText[1] : "";
                    else
                        Console.WriteLine("no entry: " + nameAndText[0]);
                    break;
                case "press":
                    AlertArguments alert;
                    lock (Page.Alerts)
                    {
                        // The newest alert offering that label is taken; when none does, Remove of
                        // null changes nothing.
                        alert = Page.Alerts.LastOrDefault(a => a.Accept == arg || a.Cancel == arg);
                        Page.Alerts.Remove(alert);
                    }
                    if (alert == null)
                        Console.WriteLine("no alert with " + arg);
                    else
                        alert.Result.SetResult(arg == alert.Accept);
                    break;
                case "back":
                    // The base Page gives false unless the page is the top modal, and false ends
                    // Main's loop.
                    return page.SendBackButtonPressed();
                case "show":
                    Console.WriteLine("page: " + page.GetType().Name);
                    foreach (var (name, named) in Named(page))
                        Console.WriteLine($"  {name}: {Describe(named)}");
                    break;
                default:
                    Console.WriteLine("commands: tap HANDLER, type NAME TEXT, press BUTTON, back, show");
                    break;
            }
            return true;
        }

        /// <summary>
        /// Depth first, with each element before its descendants; a null Content is dropped.
        /// </summary>
        static IEnumerable<object> Tree(object view)
        {
            var children = new List<object>();
            if (view is ContentPage page)
                children.Add(page.Content);
            if (view is Layout layout)
                children.AddRange(layout.Children);
            if (view is View withGestures)
                children.AddRange(withGestures.GestureRecognizers);
            return children.Where(c => c != null).SelectMany(Tree).Prepend(view);
        }

        static IEnumerable<(string Name, View View)> Named(Page page) =>
            page.GetType().GetFields(DeclaredFields).Select(f => (f.Name, f.GetValue(page) as View)).Where(v => v.Item2 != null);

        static string Describe(View view)
        {
            var parts = new List<string> { view.GetType().Name };
            if (view is Label label)
                parts.Add($"\"{label.Text}\"");
            if (view is Entry entry)
                parts.Add($"\"{entry.Text}\"");
            if (view is Image image && image.Source != null)
                parts.Add(image.Source.Resource + (image.Source.Assembly.GetManifestResourceInfo(image.Source.Resource) == null ? " (missing)" : ""));
            if (view is WebView web && web.Source != null)
                parts.Add(web.Source.Url);
            if (!view.IsVisible)
                parts.Add("hidden");
            return string.Join(" ", parts);
        }
    }

    class Orientation : IOrientation
    {
        public void Forcelandscape() => Console.WriteLine("orientation: landscape");

        public void Forcepotrait() => Console.WriteLine("orientation: portrait");
    }

    class Screen : IScreen
    {
        public string Version => typeof(App).Assembly.GetName().Version.ToString();
    }

    // The ad network's interstitial can't be had here.
    class AdInterstitial : IAdInterstitial
    {
        public void ShowAd() => Console.WriteLine("ad: interstitial");
    }
}
