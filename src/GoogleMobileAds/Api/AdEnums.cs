/*
 * Enums for gender values and native ad types; NativeAdType has one member, CustomTemplate.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    }

    public enum NativeAdType
    {
        CustomTemplate = 0
    }
}
