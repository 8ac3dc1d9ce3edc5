// Stand-in for the Google Mobile Ads SDK type that src/GoogleMobileAds names: no ad network here.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }
}
