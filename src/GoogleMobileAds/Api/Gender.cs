namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the genders that can be defined while creating AdRequest
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Gender is unknown.
        /// 性別不明
        /// </summary>
        Unknown,

        /// <summary>
        /// Male gender.
        /// 男
        /// </summary>
        Male,

        /// <summary>
        /// Female gender.
        /// 女
        /// </summary>
        Female
    }
}
