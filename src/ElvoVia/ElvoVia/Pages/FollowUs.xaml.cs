/*
 * Modal page of social links. Each icon handler checks connectivity and the check flag, sets the
 * flag, then pushes a Webviews page with a URL and a title. The flag is cleared in OnAppearing, so
 * further taps are ignored while one page is opening and work again once this page reappears.
 * Leaving the page, by the back image or the hardware back button, first asks the platform ad
 * service for an interstitial.
 */
using Plugin.Connectivity;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElvoVia.Pages
{
    public partial class FollowUs : ContentPage
    {
        /// <summary>
        /// Gate against opening a second web page. It is true from the moment a link push starts
        /// until OnAppearing runs again.
        /// </summary>
        bool check;
        public FollowUs()
        {
            InitializeComponent();
            background1.Source = ImageSource.FromResource("ElvoVia.Images.background1.png");
            LoadSmartBanner();
            LoadImages();
        }
		protected override void OnAppearing()
		{
			// Clearing here re-enables the link handlers after a pushed page is dismissed.
			// Landscape is forced on every appearance, not only the first.
			check = false;
			DependencyService.Get<IOrientation>().Forcelandscape();
			base.OnAppearing();
		}

		protected override bool OnBackButtonPressed()
		{
            LoadInterstitialAd();
			return base.OnBackButtonPressed();
		}
		void LoadImages()
		{
			back.Source = ImageSource.FromResource("ElvoVia.Images.btn_back.png");
			Adomicon.Source = ImageSource.FromResource("ElvoVia.Images.mellerio_image.png");
			googleplus.Source = ImageSource.FromResource("ElvoVia.Images.bg_google.png");
			youtube.Source = ImageSource.FromResource("ElvoVia.Images.bg_utube.png");
			facebook.Source = ImageSource.FromResource("ElvoVia.Images.bg_facebook.png");
			twitter.Source = ImageSource.FromResource("ElvoVia.Images.bg_twitter.png");
			instagram.Source = ImageSource.FromResource("ElvoVia.Images.bg_instagram.png");


		}

        async void ButtonClicked(object sender, EventArgs e)
		{
            // Shows the interstitial, then closes this modal page itself. OnBackButtonPressed
            // makes the same ad call before the base back handling.
            LoadInterstitialAd();
			await Navigation.PopModalAsync();
		}

		async void display()
		{
			// The alert shows only when check is false. If a handler fell through because a page
			// is already opening, the tap is dropped silently.
			if (!check)
			{
				await DisplayAlert("No Internet Connection", "Please Connect to the Internet and try again.", "OK");
				check = false;
			}
		}

		async void facebook_clicked(object sender, EventArgs e)
		{
			// With the device online and check false, the page is pushed. Offline with check false
			// reaches display, which alerts. Online with check true also reaches display, which
			// shows nothing.
			if (CrossConnectivity.Current.IsConnected && !check)
			{
				check = true;
				await Navigation.PushModalAsync(new Webviews("https://www.facebook.com/example.channel/", "Facebook"));
			}
			else
			{
				display();
			}
		}

		async void googleplus_clicked(object sender, EventArgs e)
		{
			if (CrossConnectivity.Current.IsConnected && !check)
			{
				check = true;
				await Navigation.PushModalAsync(new Webviews("https://plus.google.com/communities/example-channel", "G+"));
			}
			else
			{
				display();
			}
		}

		async void youtube_clicked(object sender, EventArgs e)
		{
			if (CrossConnectivity.Current.IsConnected && !check)
			{
				check = true;
				await Navigation.PushModalAsync(new Webviews("https://www.youtube.com/channel/example-channel", "Youtube"));
			}
			else
			{
				display();
			}
		}

		
		async void twitter_clicked(object sender, EventArgs e)
		{
			if (CrossConnectivity.Current.IsConnected && !check)
			{
				check = true;
				await Navigation.PushModalAsync(new Webviews("https://twitter.com/example_channel", "Twitter"));
			}
			else
			{
				display();
			}
		}

		async void instagram_clicked(object sender, EventArgs e)
		{
			if (CrossConnectivity.Current.IsConnected && !check)
			{
				check = true;
				await Navigation.PushModalAsync(new Webviews("https://www.instagram.com/example.channel/", "Instagram"));
			}
			else
			{
				display();
			}
		}


        void LoadInterstitialAd()
        {
            // The IAdInterstitial implementation is resolved per platform through
            // DependencyService.
            DependencyService.Get<IAdInterstitial>().ShowAd();
        }
        void LoadSmartBanner()
        {
            AdBanner myAd = new AdBanner();
            myAd.Size = AdBanner.Sizes.SmartBannerPortrait;
        }
    }
}
