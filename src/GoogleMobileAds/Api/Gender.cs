namespace GoogleMobileAds.Api
{
    /// Gender contants used to set the gender on AdRequest.Builder.
    public enum Gender
    {
        /// Gender is unknown.
        Unknown,

        /// User is male.
        Male,

        /// User is female.
        Female,
    }
}
