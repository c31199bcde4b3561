using Xamarin.Forms;

namespace ElvoVia
{
    // The banner's ad is the ad network's, drawn by each platform's renderer; here it stays a plain view.
    public class AdBanner : View
    {
        public enum Sizes { FullBanner, Leaderboard, SmartBannerPortrait }

        public Sizes Size { get; set; }
    }
}
