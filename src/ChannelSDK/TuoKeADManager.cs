/*
 * Implements the same ad interface by forwarding each request to AllSDKManager.showTuoKeAD as two
 * strings, the ad type and the action, and tracks readiness in static flags. Load methods clear
 * the matching flag. callbackHandler receives type and event strings: it sets the flag again on
 * "loaded", runs the stored success actions, and requests a reload after a reward or interstitial
 * closes. The flags and actions are static, so every instance shares them.
 */
namespace com.bribevex.ChannelSDK
{
    using com.bribevex.Common;
    using System;

    public class TuoKeADManager : IADSDKManager
    {
        private static bool isRewardReady = false;
        private static Action rewardSuccess;
        private static bool isInterReady;
        private static Action InterSuccess;
        private static bool isNativeReady;

        public bool isVideoReady()
        {
            return isRewardReady;
        }

        public void InitSDK()
        {
        }

        /// <summary>
        /// 加载原生横幅广告
        /// </summary>
        public void loadBannerAd()
        {
            AllSDKManager.showTuoKeAD("banner", "load");
        }
        public void showBannerAdRect()
        {
        }

        public void showBannerAd()
        {
            AllSDKManager.showTuoKeAD("banner", "show");
        }

        public void loadInterstitialAd(Action loadsuccess)
        {
            // Clears the flag before the request, so readyInterstitialAd stays false until
            // callbackHandler receives "inter" with "loaded".
            isInterReady = false;
            AllSDKManager.showTuoKeAD("inter", "load");
        }

        public void showInterstitialAd(System.Action showsuccess)
        {
            InterSuccess = showsuccess;
            AllSDKManager.showTuoKeAD("inter", "show");
        }
        public void loadNative()
        {
            isNativeReady = false;
            AllSDKManager.showTuoKeAD("native", "load");
        }
        public void showNative()
        {
            AllSDKManager.showTuoKeAD("native", "show");
        }
        public void showNativeDown()
        {
            AllSDKManager.showTuoKeAD("native", "show");
        }
        public bool readyNative()
        {
            return isNativeReady;
        }
        public void cleanNative()
        {
            AllSDKManager.showTuoKeAD("native", "clean");
        }
        public void removeBannerAd()
        {
            AllSDKManager.showTuoKeAD("banner", "hide");
        }
        public void hideBannerAd()
        {
            AllSDKManager.showTuoKeAD("banner", "hide");
        }

        public void reshowBannerAd()
        {
            AllSDKManager.showTuoKeAD("banner", "show");
        }

        /// <summary>
        /// Banner readiness is not tracked in this class; this always reports true.
        /// </summary>
        public bool readyBannerAd()
        {
            return true;
        }

        public bool readyInterstitialAd()
        {
            return isInterReady;
        }

        /// <summary>
        /// key selects the ad type and value the event; any other key or value is ignored. For
        /// "reward", "loaded" sets the ready flag and "closed" asks IdiomSDKManager for a new
        /// rewarded load. "reward" runs the action from the last showVideo; that action stays
        /// stored and runs again on any later "reward" event.
        /// </summary>
        public static void callbackHandler(string key, string value)
        {
            if (key == "reward")
            {
                if (value == "loaded")
                {
                    isRewardReady = true;
                }
                else if (value == "reward")
                {
                    if (rewardSuccess != null)
                    {
                        rewardSuccess();
                    }
                }
                else if (value == "closed")
                {
                    IdiomSDKManager.loadVideo();
                }
            }
            else if (key == "inter")
            {
                if (value == "loaded")
                {
                    isInterReady = true;
                }
                else if (value == "closed")
                {
                    // The reload is requested before the show action runs. Null is passed, so no
                    // load action is supplied.
                    IdiomSDKManager.loadInterstitialAd(null);
                    if (InterSuccess != null)
                    {
                        InterSuccess();
                    }
                }
            }
            else if (key == "native")
            {
                if (value == "loaded")
                {
                    isNativeReady = true;
                }
            }
        }

        public void loadVideo()
        {
            isRewardReady = false;
            AllSDKManager.showTuoKeAD("reward", "load");
        }

        public void cleanVideoAD()
        {
            LogManager.LogWarning(new object[] { "Developer cleanad ...." });
            AllSDKManager.showTuoKeAD("reward", "clean");
        }

        public void showVideo(Action successfunc, Action failfunc)
        {
            rewardSuccess = successfunc;
            AllSDKManager.showTuoKeAD("reward", "show");
        }
    }
}
