namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies an ad recipient's gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Explicit values keep the numeric mapping fixed if members are reordered.
        /// </summary>
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}
