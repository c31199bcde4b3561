/*
 * Plays a radio stream from the URL given to the constructor, using a media element that a
 * play/pause button toggles. The constructor stores the URL and loads embedded image resources for
 * the background and buttons. Appearing forces portrait orientation through a dependency service.
 * Leaving the page through the back button, the system back key, or by disappearing calls the
 * interstitial ad service. Sharing and the connectivity check go through the Share and
 * Connectivity plugins.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Plugin.Share;
using Plugin.Share.Abstractions;
using System.Timers;

namespace ElvoVia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Radio : ContentPage
    {
        string link;
        public object MediaFinishedEventHandler { get; private set; }
        string url;

        /// <summary>
        /// Starts true, and a tap while it is true starts playback; each tap flips it, so true
        /// means the stream is paused or not yet started.
        /// </summary>
        bool isplaying = true;


        public Radio(string URL)
        {
            InitializeComponent();




            link = URL;





            background2.Source = ImageSource.FromResource("ElvoVia.Images.radio_background.png");
            LoadSmartBanner();

            LoadImages();
        }
        private void LoadImages()
        {
            back.Source = ImageSource.FromResource("ElvoVia.Images.btn_back.png");

            share.Source = ImageSource.FromResource("ElvoVia.Images.share_btn_img.png");

            playerimage.Source = ImageSource.FromResource("ElvoVia.Images.player_image.png");

            playpause.Source = ImageSource.FromResource("ElvoVia.Images.btn_play.png");
        }

        async void BackClicked(object sender, EventArgs e)
        {
            LoadInterstitialAd();
            await Navigation.PopModalAsync();
        }

        void ShareClicked(object sender, EventArgs e)
        {
            Do_Sharing();
        }

        public void Do_Sharing()
        {
            // Returns without sharing on platforms where the Share plugin reports no support.
            if (!CrossShare.IsSupported)
                return;

            CrossShare.Current.Share(new ShareMessage
            {
                Title = "Mellerio Radio",
                Text = "Share Mellerio Radio with your Friends.",
                Url = "https://play.google.com/store/apps/details?id=com.example.tvapp"
            });
        }

        protected override void OnAppearing()
        {
            LoadSmartBanner();




            // Runs on every appearance, so portrait is forced again when returning to this page
            // from another one.
            DependencyService.Get<IOrientation>().Forcepotrait();
            base.OnAppearing();

        }




        protected override bool OnBackButtonPressed()
        {
            LoadInterstitialAd();
            return base.OnBackButtonPressed();
        }
        /// <summary>
        /// This also fires after BackClicked pops the page, so one back tap reaches the ad service
        /// twice.
        /// </summary>
        protected override void OnDisappearing()
        {
            LoadInterstitialAd();
            base.OnDisappearing();
        }











        /// <summary>
        /// Starting shows the pause icon and the loading label; pausing restores the play icon and
        /// hides the label.
        /// </summary>
        void PlayPause_Clicked(object sender, EventArgs e)
        {
            if (!isplaying)
            {
                Media.Pause();

                playpause.Source = ImageSource.FromResource("ElvoVia.Images.btn_play.png");
                isplaying = true;
                labelLoading.IsVisible = false;
            }
            else
            {
                Media.Play();
                playpause.Source = ImageSource.FromResource("ElvoVia.Images.btn_pause.png");
                Media.Source = new Uri(link);
                isplaying = false;
                labelLoading.IsVisible = true;
            }
        }

        void Stop_Clicked(object sender, EventArgs e)
        {

        }
        void LoadInterstitialAd()
        {
            DependencyService.Get<IAdInterstitial>().ShowAd();
        }


        void LoadSmartBanner()
        {
            var banner = new AdBanner
            {

                Size = AdBanner.Sizes.SmartBannerPortrait
            };






        }

        /// <summary>
        /// Returns true when connected; otherwise it starts the alert without waiting for it and
        /// returns false at once.
        /// </summary>
        bool checkConnectivity()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                return true;
            }
            else
            {
                showMessage();
                return false;
            }

        }

        async void showMessage()
        {
            await DisplayAlert("ElvoVia", "Not connected to the internet!", "OK");
        }


    }
}
