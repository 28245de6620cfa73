using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Defines public API that all AdLoader clients should conform to.
    public interface IAdLoaderClient
    {
        // Raised when an ad fails to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when a Google Mobile Ads custom native template ad is loaded.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads a native ad based on the request specified.
        void LoadAd(AdRequest request);
    }
}
