// Stand-in for the ads SDK: an interstitial counts as loaded once LoadAd is called, and prints
// "ad shown" when shown. Nothing goes to a network.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        bool loaded;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { loaded = request != null; }
        public bool IsLoaded() { return loaded; }
        public void Show()
        {
            System.Console.Out.WriteLine("ad shown");
            System.Console.Out.Flush();
        }
    }
}

namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        void Initialize(string appId);
    }
}
