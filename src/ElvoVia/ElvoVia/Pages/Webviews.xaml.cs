/*
 * Shows a titled web page in landscape with a progress bar and a back button, and asks a platform
 * service for an interstitial ad whenever the user leaves by the hardware back key or the
 * on-screen button.
 */
using Xamarin.Forms;

namespace ElvoVia.Pages
{
    public partial class Webviews : ContentPage
    {

        public Webviews(string webview_URL, string Title)
        {
            InitializeComponent();
            // Needs an IOrientation implementation registered with DependencyService, because Get
            // returns null when none is.
            DependencyService.Get<IOrientation>().Forcelandscape();
            try
            {
                webview.Source = webview_URL;
                label.Text = Title;

            }
            catch (System.Exception) { }
            back.Source = ImageSource.FromResource("ElvoVia.Images.btn_back.png");

            LoadSmartBanner();

        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            LoadSmartBanner();
            // Animates the bar to 90 percent over 900 milliseconds, and webOnEndNavigating hides
            // it once a page has loaded.
            await progress.ProgressTo(0.9, 900, Easing.SpringIn);
        }

        protected override bool OnBackButtonPressed()
        {
            LoadInterstitialAd();
            return base.OnBackButtonPressed();
        }
        void webOnNavigating(object sender, WebNavigatingEventArgs e)
        {

            progress.IsVisible = true;
        }

        void webOnEndNavigating(object sender, WebNavigatedEventArgs e)
        {
            progress.IsVisible = false;
        }

        async void BackClicked(object sender, System.EventArgs e)
        {
            LoadInterstitialAd();
            // The page must have been pushed modally for this pop to return to the previous page.
            await Navigation.PopModalAsync();
        }

        void LoadInterstitialAd()
        {
            DependencyService.Get<IAdInterstitial>().ShowAd();
        }

        void LoadSmartBanner()
        {


            AdBanner ad = new AdBanner();
            ad.Size = AdBanner.Sizes.SmartBannerPortrait;
        }

    }
}
