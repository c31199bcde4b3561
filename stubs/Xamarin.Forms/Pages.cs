// Stands in for Xamarin.Forms' application, pages, modal navigation and alerts, which no registry here serves.
// A page that comes to the top prints "page: NAME"; an alert prints itself and waits for one of its buttons.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class Application
    {
        internal readonly ModalNavigation Navigation = new ModalNavigation();

        public Application() => Current = this;

        public static Application Current { get; set; }

        public Page MainPage { get; set; }
    }

    public interface INavigation
    {
        IReadOnlyList<Page> ModalStack { get; }
        Task PushModalAsync(Page page);
        Task<Page> PopModalAsync();
    }

    class ModalNavigation : INavigation
    {
        readonly List<Page> modals = new List<Page>();

        public IReadOnlyList<Page> ModalStack => modals;

        Page Top => modals.Count > 0 ? modals[modals.Count - 1] : Application.Current.MainPage;

        /// <summary>
        /// Returns a completed task at once, with no animation as in Xamarin.Forms, so the pushed
        /// page has appeared before the caller's await resumes.
        /// </summary>
        public Task PushModalAsync(Page page)
        {
            Top.SendDisappearing();
            modals.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync()
        {
            var page = Top;
            modals.Remove(page);
            page.SendDisappearing();
            Top.SendAppearing();
            return Task.FromResult(page);
        }
    }

    public class AlertArguments
    {
        public AlertArguments(string title, string message, string accept, string cancel)
        {
            Title = title;
            Message = message;
            Accept = accept;
            Cancel = cancel;
        }

        public string Title { get; }
        public string Message { get; }
        public string Accept { get; }
        public string Cancel { get; }
        public TaskCompletionSource<bool> Result { get; } = new TaskCompletionSource<bool>();
    }

    public class Page : VisualElement
    {
        public static readonly List<AlertArguments> Alerts = new List<AlertArguments>();

        public INavigation Navigation => Application.Current.Navigation;

        public Task DisplayAlert(string title, string message, string cancel) => DisplayAlert(title, message, null, cancel);

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            var alert = new AlertArguments(title, message, accept, cancel);
            lock (Alerts)
                Alerts.Add(alert);
            Console.WriteLine($"alert: {title}: {message} [{string.Join(", ", new[] { accept, cancel }.Where(b => b != null))}]");
            return alert.Result.Task;
        }

        public void SendAppearing()
        {
            Console.WriteLine("page: " + GetType().Name);
            OnAppearing();
        }

        public void SendDisappearing() => OnDisappearing();

        public bool SendBackButtonPressed() => OnBackButtonPressed();

        protected virtual void OnAppearing() { }

        protected virtual void OnDisappearing() { }

        protected virtual bool OnBackButtonPressed()
        {
            if (Navigation.ModalStack.LastOrDefault() != this)
                return false;
            Navigation.PopModalAsync();
            return true;
        }
    }

    public class ContentPage : Page
    {
        public View Content { get; set; }
    }

    public class NavigationPage : Page
    {
        /// <summary>
        /// Does nothing in this stub; in Xamarin.Forms it hides or shows the page's navigation bar.
        /// </summary>
        public static void SetHasNavigationBar(Page page, bool value) { }
    }
}
