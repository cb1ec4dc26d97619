using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Ad event listener for an IBannerAdClient and IInterstitialAdClient.
    /// </summary>
    internal interface IAdListener
    {
        // Called when an ad is successfully received.
        void FireAdLoaded();

        // Called when an ad request failed.
        void FireAdFailedToLoad(string message);

        // Called when an ad opens an overlay that covers the screen.
        void FireAdOpened();

        // Called when the user is about to return to the application after clicking on an ad.
        void FireAdClosing();

        // Called just before closing when user is about to return to the application after clicking
        // on an ad
        void FireAdClosed();

        // Called when an ad leaves the application.
        void FireAdLeftApplication();
    }
}
