// Stands in for the AnyThinkAds sample's AnyThinkAds.Demo.ATManager: holds the native-ad view last shown.
using AnyThinkAds.Api;

namespace AnyThinkAds.Demo
{
    public class ATManager
    {
        public static ATNativeAdView anyThinkNativeAdView;
    }
}
