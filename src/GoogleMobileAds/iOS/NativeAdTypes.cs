/*
 * Struct holding three bool flags, one for each native ad kind.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.iOS
{
    public struct NativeAdTypes
    {
        public bool CustomTemplateAd;
        public bool AppInstallAd;
        public bool ContentAd;
    }
}
