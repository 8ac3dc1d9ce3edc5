// Stand-in for the Google Mobile Ads SDK type that src/GoogleMobileAds names: no ad network here.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
    }
}
