/*
 * Interface for a platform interstitial ad: create it for an ad unit, load a request, check
 * IsLoaded, then show or destroy it.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// An IGoogleMobileAdsInterstitialClient represents a GADInterstitial.
    /// </summary>
    internal interface IGoogleMobileAdsInterstitialClient
    {
        void CreateInterstitialAd(string adUnitId);
        void LoadAd(AdRequest request);
        bool IsLoaded();
        void ShowInterstitial();
        void DestroyInterstitial();
    }
}
