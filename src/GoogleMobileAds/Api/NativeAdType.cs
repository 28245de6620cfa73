namespace GoogleMobileAds.Api
{
    /// An indicator of a Native ad's type. New enum values may be added at any
    /// time and should be handled gracefully.
    public enum NativeAdType
    {
        /// The ad is of the custom template type.
        CustomTemplate,
    }
}
