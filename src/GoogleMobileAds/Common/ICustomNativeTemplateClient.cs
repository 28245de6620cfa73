using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // Defines all the public API methods an extension of CustomNativeTemplateAd should
    // conform to.
    public interface ICustomNativeTemplateClient
    {
        // Returns the template id for this ad.
        string GetTemplateId();

        // Returns the byte array for the given key in the Dictionary mapping retrieved from
        // the ad server.
        byte[] GetImageByteArray(string key);

        // Returns the list of available keys.
        List<string> GetAvailableAssetNames();

        // Returns the string for the given key in the Dictionary mapping retrieved from
        // the ad server.
        string GetText(string key);

        // Notifies the library that the click event was performed by the user.
        void PerformClick(string assetName);

        // Notifies the library that an impression was recorded on the ad's view.
        void RecordImpression();
    }
}
