// Stand-in for the interstitial ad SDK's (AdMob's) ad request: carries nothing.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }
}
