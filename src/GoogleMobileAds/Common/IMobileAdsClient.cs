/*
 * Client for global ad setup: initialization with an app id, plus application volume and mute.
 */
namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        void Initialize(string appId);
        void SetApplicationVolume(float volume);
        void SetApplicationMuted(bool muted);
    }
}
