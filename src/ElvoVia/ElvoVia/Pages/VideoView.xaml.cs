/*
 * Plays a video stream in a modal page, with overlay controls (status, Back1, btn1, TitleLabel)
 * that appear when the page opens or is tapped and then hide after a delay. The constructor stores
 * the stream address in the static url. OnAppearing plays it, subscribes to media status events
 * and starts a fetch of a JSON channel config that may replace url. OnDisappearing stops playback,
 * unsubscribes and shows an interstitial ad.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ElvoVia.Models;
using Newtonsoft.Json;
using Plugin.MediaManager;
using Plugin.MediaManager.Abstractions;
using Plugin.MediaManager.Abstractions.EventArguments;
using Plugin.MediaManager.Abstractions.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace ElvoVia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoView
    {
        /// <summary>
        /// Static, so the address outlives this page instance and is shared by every VideoView.
        /// </summary>
        private static string url;
        /// <summary>
        /// True after a tap has shown the overlay; static like url.
        /// </summary>
        private static bool check;
		/// <summary>
		/// Set true when a tap pauses playback and false when a tap resumes it, so the first tap
		/// pauses.
		/// </summary>
		private bool isplaying;
		
		private RootObject channelConfig;
		private static string applicationVersion;
		private static string JsonAppVersion;
		public string CurrentVersion;
		public object JsonVersion;
		public string decodedstring;
        
              
        public VideoView(string URL, string title)
        {
            InitializeComponent();
            url = URL;
			TitleLabel.Text = title;
			LoadSmartBanner();

		}

		/// <summary>
		/// Waits 3 seconds, then hides the overlay and navigation bar and clears check. Example: a
		/// tap at 0 s shows the controls, and at 3 s they vanish so the next tap shows them again.
		/// </summary>
		private async void hide()
		{
			await Task.Delay(3000);
			status.IsVisible = false;
			Back1.IsVisible = false;
			btn1.IsVisible = false;
			TitleLabel.IsVisible = false;

			NavigationPage.SetHasNavigationBar(this, false);
			check = false;
		}

		protected override void OnAppearing()
        {
			// Not awaited, so Play below may start with the constructor's address before the
			// config arrives.
			GetChannelConfigAsync();
			LoadSmartBanner();
					
			CrossMediaManager.Current.Play(url, MediaFileType.Video);
			status.Source = ImageSource.FromResource("ElvoVia.Buttons.Pause.png");
			Back1.Source = ImageSource.FromResource("ElvoVia.Images.btn_back.png");
			status.IsVisible = true;
			Back1.IsVisible = true;
			btn1.IsVisible = true;
			TitleLabel.IsVisible = true;

			// Hides the overlay after 1.5 s without changing check or the navigation bar.
			hidestatus();

			// Paired with the removal in OnDisappearing, so handlers do not pile up across visits.
			CrossMediaManager.Current.StatusChanged += CurrentOnStatusChanged;

			base.OnAppearing ();
        }

		

		public async void GetChannelConfigAsync()
		{
			try
			{
				var uri = "https://www.streamconfig.example/xmlstream/decoded/androidenc-channel.json";
				var response = await new HttpClient().GetStringAsync(uri);

				channelConfig = JsonConvert.DeserializeObject<RootObject>(response);
				// Reads the first elvovia entry; any failure here falls to the outer catch and
				// leaves url unchanged.
				JsonAppVersion = channelConfig.stream.elvovia[0].version.ToString();

				try
				{
					// The entry's url is Base64; its UTF-8 text becomes the stream address.
					// Invalid Base64 throws and is caught, keeping the previous url.
					var encodedDataAsBytes = System.Convert.FromBase64String(channelConfig.stream.elvovia[0].url);
					decodedstring = System.Text.Encoding.UTF8.GetString(encodedDataAsBytes, 0, encodedDataAsBytes.Length);

					if(decodedstring != null)
					{
						url = decodedstring;
					}


				}
				catch (Exception)
				{
						
				}

			}
			catch (Exception)
			{
			}
		}
		private void StartTimer()
		{
		}

		private void LoadDialog()
		{
		}

		private void HideDialog()
		{
			LoadSmartBanner();
		}

		private async void hidestatus()
		{
			await Task.Delay(1500);
			status.IsVisible = false;
			Back1.IsVisible = false;
			btn1.IsVisible = false;
			TitleLabel.IsVisible = false;
		}

        protected override void OnDisappearing()
        {
			CrossMediaManager.Current.Stop();
			CrossMediaManager.Current.StatusChanged -= CurrentOnStatusChanged;
			LoadInterstitialAd();
			LoadSmartBanner();
			base.OnDisappearing();
        }

		public void videoClicked(object sender, EventArgs e)
		{
			// Both branches start hide, whose timer later hides everything and resets check.
			if (!check)
			{
				status.IsVisible = true;
				Back1.IsVisible = true;
				btn1.IsVisible = true;
				TitleLabel.IsVisible = true;

				NavigationPage.SetHasNavigationBar(this, true);

				check = true;
				hide();
			}
			else
			{
				status.IsVisible = false;
				Back1.IsVisible = false;
				btn1.IsVisible = false;
				TitleLabel.IsVisible = false;

				NavigationPage.SetHasNavigationBar(this, false);

				check = false;
				hide();
			}

		}
		public void PlayClicked(object sender, EventArgs e)
		{
			if (!isplaying)
			{
				CrossMediaManager.Current.Pause();
				status.Source = ImageSource.FromResource("ElvoVia.Buttons.Play.png");
				isplaying = true;
			}
			else
			{
				CrossMediaManager.Current.Play();
				status.Source = ImageSource.FromResource("ElvoVia.Buttons.Pause.png");
				isplaying = false;
			}
		}

		private async void ButtonClicked(object sender, EventArgs e)
		{
			LoadInterstitialAd();
			await Navigation.PopModalAsync();
		}

		private void CurrentOnStatusChanged(object sender, StatusChangedEventArgs e)
		{
			switch (e.Status)
			{
				case MediaPlayerStatus.Buffering:
					Device.BeginInvokeOnMainThread(() =>
					{
					});
					break;
				case MediaPlayerStatus.Failed:
					Device.BeginInvokeOnMainThread(() =>
					{
					});
					break;
				case MediaPlayerStatus.Stopped:
					break;
				// Shows the message for 2000 ms, then closes the modal page; statuses not listed
				// reach default and throw.
				case MediaPlayerStatus.Error:
					UserDialogs.Instance.ShowError("Link Temporarily Not Available!", 2000);
					RevertBack();
					break;
				case MediaPlayerStatus.Playing:
					Device.BeginInvokeOnMainThread(() =>
					{
					});
					break;
				case MediaPlayerStatus.Paused:
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private async void RevertBack()
		{
			await Navigation.PopModalAsync();
		}

		private void LoadInterstitialAd()
		{
				DependencyService.Get<IAdInterstitial>().ShowAd();
		}
		private void LoadSmartBanner()
		{
				AdBanner mb = new AdBanner();
				//Add what size of banner you want to the Banner Size Property
				mb.Size = AdBanner.Sizes.SmartBannerPortrait;
		}
    }
}
