namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the position to place a banner ad.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Represents the top of an Activity.
        /// </summary>
        Top = 0,

        /// <summary>
        /// Represents the bottom of an Activity.
        /// </summary>
        Bottom = 1
    }
}
