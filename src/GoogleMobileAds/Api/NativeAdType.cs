namespace GoogleMobileAds.Api
{
    /// <summary>
    /// CustomTemplate is the only native ad type.
    /// </summary>
    public enum NativeAdType
    {
        CustomTemplate // Only support for custom template
    }
}
