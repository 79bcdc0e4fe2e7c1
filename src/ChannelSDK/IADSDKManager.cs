/*
 * Declares the calls that each ad provider answers, grouped as rewarded video, banner,
 * interstitial and native. IdiomSDKManager creates TopOnADManager for the default package, or
 * TuoKeADManager otherwise, and forwards its calls here.
 */
using System;

namespace com.bribevex.ChannelSDK
{
    /// <summary>
    /// One ad provider: rewarded video, banner, interstitial and native ads behind the same calls.
    /// </summary>
    public interface IADSDKManager
    {
        void InitSDK();

        bool isVideoReady();
        void loadVideo();
        /// <summary>
        /// The TopOn listener calls successfunc when a video closes rewarded, and failfunc when
        /// play fails or the video closes unrewarded.
        /// </summary>
        void showVideo(Action successfunc, Action failfunc);
        void cleanVideoAD();

        void loadBannerAd();
        void showBannerAd();
        void showBannerAdRect();
        void reshowBannerAd();
        void hideBannerAd();
        void removeBannerAd();
        bool readyBannerAd();

        void loadInterstitialAd(Action loadsuccess);
        bool readyInterstitialAd();
        void showInterstitialAd(Action showsuccess);

        void loadNative();
        bool readyNative();
        void showNative();
        void showNativeDown();
        void cleanNative();
    }
}
