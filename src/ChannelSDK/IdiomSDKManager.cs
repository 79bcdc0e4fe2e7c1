using System;
using com.bribevex.Common;
using com.bribevex.nativecode;

namespace com.bribevex.ChannelSDK
{
    /// <summary>
    /// The game's one front for ads: the default package is served by TopOn, the other packages by
    /// TuoKe through the channel SDK. It also holds the ad flags the screens share and reads the red
    /// packet settings of the installed package from the app info.
    /// </summary>
    public static class IdiomSDKManager
    {
        /// <summary>
        /// A native ad is on screen (or is to be shown when it is ready).
        /// </summary>
        public static bool isShowNative;

        /// <summary>
        /// Interstitial chances since the last interstitial; one is shown only every AppInfo ShowRate
        /// chances, and a finished rewarded video sets it back to -1.
        /// </summary>
        public static int interstitialCount;

        /// <summary>
        /// The banner may cover the word board, so the board screens show it only on small boards.
        /// </summary>
        public static bool canMaskWord = false;

        public static bool canShowBanner = true;

        private static IADSDKManager adManager;

        private static IADSDKManager ADManager
        {
            get
            {
                if (adManager == null)
                {
                    adManager = AllSDKManager.IsDefault ? (IADSDKManager)new TopOnADManager() : new TuoKeADManager();
                }
                return adManager;
            }
        }

        /// <summary>
        /// Starts the ad SDK and loads the first video, interstitial and native ad.
        /// </summary>
        public static void InitSDK()
        {
            ADManager.InitSDK();
            ADManager.loadVideo();
            ADManager.loadInterstitialAd(null);
            ADManager.loadNative();
        }

        public static bool isVideoReady()
        {
            return ADManager.isVideoReady();
        }

        public static void loadVideo()
        {
            ADManager.loadVideo();
        }

        public static void showVideo(Action successfunc, Action failfunc)
        {
            ADManager.showVideo(successfunc, failfunc);
        }

        public static void loadBannerAd()
        {
            ADManager.loadBannerAd();
        }

        public static void showBannerAdRect()
        {
            ADManager.showBannerAdRect();
        }

        public static void reshowBannerAd()
        {
            ADManager.reshowBannerAd();
        }

        public static void hideBannerAd()
        {
            ADManager.hideBannerAd();
        }

        public static bool readyBannerAd()
        {
            return ADManager.readyBannerAd();
        }

        public static void loadInterstitialAd(Action loadsuccess)
        {
            ADManager.loadInterstitialAd(loadsuccess);
        }

        /// <summary>
        /// Each call is one interstitial chance.
        /// </summary>
        public static bool readyInterstitialAd()
        {
            interstitialCount++;
            return interstitialCount >= ConfigManager.AppInfoConfig.GetAppAdRate() && ADManager.readyInterstitialAd();
        }

        public static void showInterstitialAd(Action showsuccess)
        {
            interstitialCount = 0;
            ADManager.showInterstitialAd(showsuccess);
        }

        public static void loadNative()
        {
            ADManager.loadNative();
        }

        public static bool readyNative()
        {
            return ADManager.readyNative();
        }

        public static void showNative()
        {
            ADManager.showNative();
        }

        public static void showNativeDown()
        {
            ADManager.showNativeDown();
        }

        public static void cleanNative()
        {
            ADManager.cleanNative();
        }

        /// <summary>
        /// The cash-out limit of the installed package's red packets, in yuan.
        /// </summary>
        public static int GetRedValue()
        {
            return StringUtils.ToInt(GetAppInfo().RedValue);
        }

        /// <summary>
        /// The package name the red-packet server knows the installed package by.
        /// </summary>
        public static string GetRedPackageName()
        {
            return GetAppInfo().RedPackageName.Trim();
        }

        private static AppInfoConfig.AppInfo GetAppInfo()
        {
            return ConfigManager.AppInfoConfig.GetAppByBundleID(NativeCodeGlobalInterface.GetPackageName().Trim());
        }
    }
}
