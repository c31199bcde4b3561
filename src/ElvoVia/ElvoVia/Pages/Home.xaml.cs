/*
 * Landing page that fetches the channel configuration over HTTP, decodes its base64 stream
 * address, and offers TV, follow, contact, live channel and rate buttons. The constructor reads
 * the app version from the platform IScreen service, then starts GetChannelConfigAsync. That
 * method compares the app version with the version in the first configuration entry and prompts
 * for an update if they differ. ParsingData and GetChannelConfigAsync are async void and not
 * awaited, so the constructor returns before either finishes. The static check flag gates the
 * modal pushes and is cleared in OnAppearing.
 */
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElvoVia.Models;

namespace ElvoVia.Pages
{
	public partial class Home : ContentPage
	{
		Elvovia stream;
		Elvovia stream2;
		RootObject channelConfig;
		string title, linktv, linkradio, url, decodedstring;
		private static string JsonVersion;
		private static string decodedString, applicationVersion, JsonAppVersion;
		/// <summary>
		/// Static, so this gate is shared by every Home instance.
		/// </summary>
		static bool check;
		public Home()
		{
			InitializeComponent();
			background.Source = ImageSource.FromResource("ElvoVia.Images.background.png");
            LoadSmartBanner();
            LoadImages();
			ParsingData();
            applicationVersion = DependencyService.Get<IScreen>().Version.ToString();
            GetChannelConfigAsync();
		}

        public async void GetChannelConfigAsync()
		{
			try
			{
				var httpclient = new HttpClient();
				var channelJson = await httpclient.GetStringAsync("http://stream.example/xmlstream/decoded/androidenc-channel.json");

				channelConfig = JsonConvert.DeserializeObject<RootObject>(channelJson);

				// Throws if the elvovia list is empty or missing. The outer catch then leaves url
				// unset, and no update check runs.
				JsonAppVersion = channelConfig.stream.elvovia[0].version.ToString();
                
				try
				{
					// A value that isn't valid base64 throws FormatException here. The inner catch
					// then also skips the version comparison below.
					byte[] data = Convert.FromBase64String(channelConfig.stream.elvovia[0].url);
					decodedstring = Encoding.UTF8.GetString(data, 0, data.Length);

					if (decodedstring != null)
					{
						url = decodedstring;

					}

					// Plain string equality, so any difference triggers the prompt. For example, a
					// platform version "1.2" against a configuration version "1.3" prompts for an
					// update.
					if (!applicationVersion.Equals(JsonAppVersion))
					{
						SwitchToPlayStore();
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

		protected override void OnAppearing()
		{
			check = false;
			DependencyService.Get<IOrientation>().Forcelandscape();
			base.OnAppearing();
		}


		void LoadImages()
		{
			tv.Source = ImageSource.FromResource("ElvoVia.Images.tv.png");
			radio.Source = ImageSource.FromResource("ElvoVia.Images.radio.png");
		}


		async void display()
		{
			// The alert appears only when check is false, so it reports the offline case and not a
			// tap made while a push is in progress.
			if (!check)
			{
				await DisplayAlert("No Internet Connection", "Please Connect to the Internet and try again.", "OK");
				check = false;
			}
		}

		async void radio_clicked(object sender, EventArgs e)
		{
			await DisplayAlert("Coming soon...", "", "Ok");
		}

		async void tv_clicked(object sender, EventArgs e)
		{
			if (CrossConnectivity.Current.IsConnected && !check)
			{
				try
				{
					// url is still null if the configuration fetch failed or has not finished. In
					// that case the tap does nothing and no alert is shown.
					if (url != null && !check)
					{

						check = true;
						await Navigation.PushModalAsync(new VideoView(url, ""));

					}
				}
				catch (Exception)
				{
				}
			}
			else
			{
				display();
			}
		}

		async void followus_clicked(object sender, EventArgs e)
		{
			// No connectivity test here, so these pages open offline too.
			if (!check)
			{
				check = true;
				await Navigation.PushModalAsync(new FollowUs());
			}
		}

		async void contactus_clicked(object sender, EventArgs e)
		{
			if (!check)
			{
				check = true;

				await Navigation.PushModalAsync(new ContactUs());
			}
		}
		private void MellaBex_Clicked_1(object sender, EventArgs e)
		{
			if (CrossConnectivity.Current.IsConnected && !check)
			{
				check = true;
				Navigation.PushModalAsync(new Webviews("http://www.livechannel.example/", "Live Channel"));
			}
			else
			{
				display();
			}
		}


		async void SwitchToPlayStore()
		{
			// Cancel returns false and nothing more happens. The prompt comes again the next time
			// a Home page is constructed.
			bool answer = await DisplayAlert("Application Update", "There is an update available, Please update.", "Ok", "Cancel");
			if (answer == true)
			{

				switch (Device.RuntimePlatform)
				{

					case Device.Android:
						Device.OpenUri(new Uri("https://play.google.com/store/apps/details?id=com.example.tvapp&hl=en"));
						break;

					case Device.iOS:
						await DisplayAlert("Update Notice", "Please Update this application", "OK");
						break;
					default:
						break;
				}

			}
		}
		public async void ParsingData()
		{
			try
			{
				var httpclient = new HttpClient();
				var channelJson = await httpclient.GetStringAsync("http://stream.example/xmlstream/decoded/androidenc-channel.json");

				stream = JsonConvert.DeserializeObject<Elvovia>(channelJson);
				title = stream.name;

				// Throws if stream.url is null or not base64; the catch then leaves linktv unset.
				byte[] data = Convert.FromBase64String(stream.url);
				linktv = Encoding.UTF8.GetString(data, 0, data.Length);
			}

			catch (Exception)
			{
			}
		}

		async void rateus_clicked(object sender, EventArgs e)
		{
			if (CrossConnectivity.Current.IsConnected && !check)
			{
				check = true;
				// Each of the two platforms opens its own store listing inside Webviews; any other
				// platform pushes nothing.
				switch (Device.RuntimePlatform)
				{
					case Device.iOS:
						await Navigation.PushModalAsync(new Webviews("https://play.google.com/store/apps/details?id=com.example.livetvapp&hl=en", "Rate Us"));
						break;
					case Device.Android:
						await Navigation.PushModalAsync(new Webviews("https://play.google.com/store/apps/details?id=com.example.tvapp&hl=en", "Rate Us"));
						break;
					default:
						break;
				}
			}
			else
			{
				display();
			}

		}


		void LoadInterstitialAd()
		{
			try
			{
				DependencyService.Get<IAdInterstitial>().ShowAd();
			}
			catch (Exception)
			{
			}

		}
        void LoadSmartBanner()
        {
			try
			{
				AdBanner myAd = new AdBanner();
				myAd.Size = AdBanner.Sizes.SmartBannerPortrait;
			}
			catch (Exception)
			{
			}
        }


	}
}
