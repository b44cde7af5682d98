/*
 * Gender choices, with Unknown as zero, so it is the enum's default value.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown = 0,
        Male,
        Female
    }
}
