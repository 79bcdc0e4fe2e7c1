/*
 * Drives the AnyThink ad SDK for rewarded video, banner, interstitial and native placements behind
 * the IADSDKManager interface. All state is static: the app credentials and four placement ids are
 * set from outside, and there is one listener object per ad type. Each listener is created and
 * registered with the SDK on the first load call and reused after that. The expected order for
 * each format is InitSDK, then a load, then a readiness check, then a show. showVideo and
 * showInterstitialAd dereference their listener, so each needs a prior load in the same process.
 * Banner and native layouts are computed in pixels from Screen.width and Screen.height against a
 * design that is 1080 pixels wide.
 */
namespace com.bribevex.ChannelSDK
{
    using com.bribevex.ChannelSDK.topon;
    using AnyThinkAds.Api;
    using AnyThinkAds.Demo;
    using AnyThinkAds.ThirdParty.MiniJSON;
    using com.bribevex.Common;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class TopOnADManager : IADSDKManager
    {
        /// <summary>
        /// Every SDK call below reads the credentials and placement ids at call time, so they must
        /// be assigned before InitSDK and the load methods. If they are left empty, the SDK
        /// receives empty strings.
        /// </summary>
        public static string mApp_ID = string.Empty;
        public static string mApp_KEY = string.Empty;
        public static string mPlacementId_rewardvideo_all = string.Empty;
        public static string mPlacementId_native_banner_all = string.Empty;
        public static string mPlacementId_interstitial_all = string.Empty;
        public static string mPlacementId_native_all = string.Empty;
        /// <summary>
        /// These listeners are static, so every instance shares them. A non-null value means the
        /// listener is already registered with the SDK singleton. Nothing here sets them back to
        /// null, so registration happens once per process.
        /// </summary>
        private static ATCallbackListener callbackListener;
        private static BannerCallback bannerCallback;
        private static InterstitalCallback interstitialCallback;
        private static ATNativeCallbackListener nativeCallbackListener;

        /// <summary>
        /// Builds the extra settings that loadVideo passes once for the rewarded-video placement.
        /// The result maps integer keys written as strings (2 + string.Empty gives "2") to JSON
        /// text. Most entries serialize an empty dictionary to "{}"; only keys 13, 14 and 15 carry
        /// option objects. Each key is added exactly once, because Dictionary.Add throws
        /// ArgumentException on a repeated key.
        /// </summary>
        private static Dictionary<string, object> addsetting()
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            Dictionary<string, object> local22 = new Dictionary<string, object>();
            dictionary.Add(2 + string.Empty, Json.Serialize(local22));
            Dictionary<string, object> local23 = new Dictionary<string, object>();
            dictionary.Add(6 + string.Empty, Json.Serialize(local23));
            Dictionary<string, object> local24 = new Dictionary<string, object>();
            dictionary.Add(5 + string.Empty, Json.Serialize(local24));
            Dictionary<string, object> local25 = new Dictionary<string, object>();
            dictionary.Add(4 + string.Empty, Json.Serialize(local25));
            Dictionary<string, object> local26 = new Dictionary<string, object>();
            dictionary.Add(3 + string.Empty, Json.Serialize(local26));
            Dictionary<string, object> local27 = new Dictionary<string, object>();
            dictionary.Add(7 + string.Empty, Json.Serialize(local27));
            Dictionary<string, object> local28 = new Dictionary<string, object>();
            dictionary.Add(9 + string.Empty, Json.Serialize(local28));
            Dictionary<string, object> local29 = new Dictionary<string, object>();
            dictionary.Add(10 + string.Empty, Json.Serialize(local29));
            Dictionary<string, object> local30 = new Dictionary<string, object>();
            dictionary.Add(11 + string.Empty, Json.Serialize(local30));
            Dictionary<string, object> local31 = new Dictionary<string, object>();
            dictionary.Add(12 + string.Empty, Json.Serialize(local31));
            Dictionary<string, object> local36 = new Dictionary<string, object>();
            local36.Add("orientation", 1);
            local36.Add("isSoundEnable", true);
            local36.Add("isBackButtonImmediatelyEnable", false);
            dictionary.Add(13 + string.Empty, Json.Serialize(local36));
            Dictionary<string, object> local37 = new Dictionary<string, object>();
            local37.Add("enableConfirmationDialog", false);
            local37.Add("enableResultsDialog", false);
            dictionary.Add(14 + string.Empty, Json.Serialize(local37));
            Dictionary<string, object> local38 = new Dictionary<string, object>();
            local38.Add("requirePermission", true);
            local38.Add("orientation", 1);
            local38.Add("supportDeepLink", true);
            local38.Add("rewardName", "金币");
            local38.Add("rewardCount", 1);
            dictionary.Add(15 + string.Empty, Json.Serialize(local38));
            return dictionary;
        }

        /// <summary>
        /// Asks the SDK directly instead of reading a flag on the listener, unlike readyBannerAd
        /// and readyInterstitialAd.
        /// </summary>
        public bool isVideoReady()
        {
            bool flag = ATRewardedVideo.Instance.hasAdReady(mPlacementId_rewardvideo_all);
            return flag;
        }

        public void InitSDK()
        {
            // Sets the channel, the custom map and debug logging before initSDK, so they are
            // already in place when initialization starts. InitListener receives the result.
            ATSDKAPI.setChannel("unity3d_test_channel");
            Dictionary<string, string> paramlist = new Dictionary<string, string>();
            paramlist.Add("unity3d_data", "test_data");
            ATSDKAPI.initCustomMap(paramlist);
            ATSDKAPI.setLogDebug(true);
            ATSDKAPI.initSDK(mApp_ID, mApp_KEY, new InitListener());
        }

        /// <summary>
        /// 加载原生横幅广告
        /// </summary>
        public void loadBannerAd()
        {
            // The listener is created and registered only on the first load. adReady is then
            // cleared, so readyBannerAd reports false until the flag is set again after this load.
            if (bannerCallback == null)
            {
                bannerCallback = new BannerCallback();
                ATBannerAd.Instance.setListener(bannerCallback);
            }
            bannerCallback.adReady = false;
            Dictionary<string, object> localExtra = new Dictionary<string, object>();
            // The banner is 920/1080 of the screen width with a 920:145 aspect, computed in
            // truncated integer pixels. Screen.width 720 gives 613 x 96 (720*920/1080 is 613.3);
            // Screen.width 1080 gives exactly 920 x 145.
            int bannerWidth = Screen.width * 920 / 1080; ;
            int bannerHeight = bannerWidth * 145 / 920;
            ATSize bannerSize = new ATSize(bannerWidth, bannerHeight, true);
            localExtra.Add(ATBannerAdLoadingExtra.kATBannerAdLoadingExtraBannerAdSizeStruct, bannerSize);
            ATBannerAd.Instance.loadBannerAd(mPlacementId_native_banner_all, localExtra);
        }

        public void showBannerAdRect()
        {
            // Uses the same size formula as loadBannerAd, so the shown rect matches the requested
            // size. The rect is centered horizontally and flush with the bottom edge. At 720 wide:
            // left is (720-613)/2 = 53 and top is Screen.height - 96.
            int bannerWidth = Screen.width * 920 / 1080; ;
            int bannerHeight = bannerWidth * 145 / 920;
            int bannerLeft = (Screen.width - bannerWidth) / 2;
            int bannerTop = Screen.height - bannerHeight;
            ATRect rect = new ATRect(bannerLeft, bannerTop, bannerWidth, bannerHeight, true);
            ATBannerAd.Instance.showBannerAd(mPlacementId_native_banner_all, rect);
        }
        public void showBannerAd()
        {
            // Alternative to showBannerAdRect that passes the SDK's predefined bottom position
            // instead of an explicit rect.
            var pisiton = ATBannerAdLoadingExtra.kATBannerAdShowingPisitionBottom;
            ATBannerAd.Instance.showBannerAd(mPlacementId_native_banner_all, pisiton);
        }

        public void loadInterstitialAd(Action loadsuccess)
        {
            // The listener is registered only once, as for the banner. adReady is cleared before
            // each load, so readyInterstitialAd stays false until the flag is set for the new ad.
            if (interstitialCallback == null)
            {
                interstitialCallback = new InterstitalCallback();
                ATInterstitialAd.Instance.setListener(interstitialCallback);
            }
            // Overwrites the action held by the shared listener, so it no longer references the
            // action from an earlier load.
            interstitialCallback.loadSuccessAction = loadsuccess;
            Dictionary<string, string> localExtra = new Dictionary<string, string>();
            interstitialCallback.adReady = false;
            ATInterstitialAd.Instance.loadInterstitialAd(mPlacementId_interstitial_all, localExtra);
        }

        public void loadNative()
        {
            UnityEngine.Debug.Log("Developer load native, unit id = " + mPlacementId_native_all);
            if (nativeCallbackListener == null)
            {
                nativeCallbackListener = new ATNativeCallbackListener();
                ATNativeAd.Instance.setListener(nativeCallbackListener);
            }
            // Local extras are attached to the placement first; the load request then sends the
            // separate customRule map.
            Dictionary<string, string> localExtra = new Dictionary<string, string>();
            localExtra.Add("gdtadtype", "3");
            localExtra.Add("gdtad_width", "-1");
            localExtra.Add("gdtad_height", "-1");
            ATNativeAd.Instance.setLocalExtra(mPlacementId_native_all, localExtra);

            Dictionary<string, string> customRule = new Dictionary<string, string>();
            customRule.Add("age", "22");
            customRule.Add("sex", "lady");
            customRule.Add("native", "0");
            ATNativeAd.Instance.loadNativeAd(mPlacementId_native_all, customRule);
        }
        /// <summary>
        /// Lays out the native ad below the screen's midpoint. The container fits an 875:650 image
        /// into the free height, and each child element is placed in 875-wide design units
        /// multiplied by mbw.
        /// </summary>
        public void showNative()
        {
            UnityEngine.Debug.Log("Developer show native....");
            ATNativeConfig config = new ATNativeConfig();
            string titleColor = "#ffffff", descColor = "#000000", actionColor = "#ff8800";
            //重新设置广告容器的大小和位置
            float screenWidthToDeviceRatio = Screen.width / 1080f;
            float screenHeight = Screen.height;
            float adViewMargin = 57 * screenWidthToDeviceRatio;
            float adHeight = 334 * screenWidthToDeviceRatio;
            float realAdWidth = 966 * screenWidthToDeviceRatio;
            float realAdHeight = screenHeight / 2 - adViewMargin - adHeight - adViewMargin;//把view向上移一个adViewMargin的距离
            float ratio = 1;//默认是1:1
            float ratioByImageSize = realAdWidth / realAdHeight;
            float finalWidth, finalHeight;//需要适配广告图片比例
            // In the example, 966/512 is about 1.89, which is above 1, so the height stays 512 and
            // the width becomes 512*875/650, about 689.2. Otherwise the full realAdWidth is used
            // and the height is derived from it. A negative realAdHeight gives a negative ratio
            // and also takes the else branch.
            if (ratioByImageSize > ratio)
            {//如果图片容器实际的宽高比大于设置的宽高比,则图片的展示需要把宽进行一定打缩小处理,防止截图,需要按照图片原先的宽高比重新计算x,y
                finalHeight = realAdHeight;
                finalWidth = finalHeight * 875 / 650;//按照广告图片的比例进行调整
            }
            else
            {
                finalWidth = realAdWidth;
                finalHeight = finalWidth * 650 / 875;
            }
            int width = (int)finalWidth;
            int height = (int)finalHeight;
            // mbw converts 875-wide design units to pixels; in the example it is 689.2/875, about
            // 0.788.
            float mbw = finalWidth / 875;
            LogManager.LogError("Native AD Screen.width=" + Screen.width + ",r=" + mbw);

            //广告容器的设置
            int gravity = 17;
            // Centers the container horizontally and starts it below the midpoint by the margin
            // plus adHeight. In the example, x = (1080-689)/2 = 195 and y = 960 + 57 + 334 = 1351,
            // so the 512-pixel height ends at 1863, inside 1920.
            int x = (Screen.width - width) / 2;
            int y = (int)(screenHeight / 2 + adViewMargin + adHeight);
            config.parentProperty = new ATNativeItemProperty(x, y, width, height, titleColor, descColor, gravity);

            //自定义Ad Logo的属性
            x = (int)(10 * mbw);
            y = (int)(10 * mbw);
            width = (int)(150 * mbw);
            height = (int)(50 * mbw);
            gravity = 17;
            config.adLogoProperty = new ATNativeItemProperty(x, y, width, height, titleColor, descColor, gravity);

            //自定义广告图标的属性
            x = (int)(20 * mbw);
            y = (int)(516 * mbw);
            width = (int)(120 * mbw);
            height = (int)(120 * mbw);
            gravity = 17;
            config.appIconProperty = new ATNativeItemProperty(x, y, width, height, titleColor, descColor, gravity);

            //自定义Ad Cta按钮的属性
            x = (int)(590 * mbw);
            y = (int)(526 * mbw);
            width = (int)(270 * mbw);
            height = (int)(100 * mbw);
            gravity = 17;
            config.ctaButtonProperty = new ATNativeItemProperty(x, y, width, height, "#ff21bcab", "#ffffff", gravity);

            //自定义描述性文字的属性
            x = (int)(150 * mbw);
            y = (int)(585 * mbw);
            width = (int)(430 * mbw);
            // The description height is a fixed 45 pixels and is not scaled by mbw, unlike its
            // position and width.
            height = 45;
            gravity = 11;
            config.descProperty = new ATNativeItemProperty(x, y, width, height, titleColor, actionColor, gravity);

            //自定义主图的属性
            x = (int)(0 * mbw);
            y = (int)(0 * mbw);
            width = (int)(875 * mbw);
            height = (int)(500 * mbw);
            gravity = 17;
            LogManager.LogError("Native AD image x=" + x + ",y=" + y + ",width=" + width + ",height=" + height);
            config.mainImageProperty = new ATNativeItemProperty(x, y, width, height, titleColor, descColor, gravity);

            //自定义标题的属性
            x = (int)(150 * mbw);
            y = (int)(520 * mbw);
            width = (int)(390 * mbw);
            // The title height likewise stays a fixed 60 pixels.
            height = 60;
            gravity = 16;
            config.titleProperty = new ATNativeItemProperty(x, y, width, height, titleColor, actionColor, gravity);
            ATNativeAdView nativeAdSceneView = new ATNativeAdView(config);
            // Stores the view in ATManager so cleanNative can pass the same view object when it
            // removes the ad.
            ATManager.anyThinkNativeAdView = nativeAdSceneView;
            UnityEngine.Debug.Log("Developer renderAdToScene--->");
            ATNativeAd.Instance.renderAdToScene(mPlacementId_native_all, nativeAdSceneView);
        }
        /// <summary>
        /// A simpler native layout with only a container, a description and the main image. The
        /// container has a fixed 875 x 650 design size scaled by Screen.width/1080, instead of
        /// being fitted to the free height.
        /// </summary>
        public void showNativeDown()
        {
            UnityEngine.Debug.Log("Developer show native....");
            ATNativeConfig config = new ATNativeConfig();
            string titleColor = "#ffffff", descColor = "#000000", actionColor = "#ff8800";
            //重新设置广告容器的大小和位置
            float screenWidthToDeviceRatio = Screen.width / 1080f;
            float screenHeight = Screen.height;
            float adViewMargin = 57 * screenWidthToDeviceRatio;
            float adHeight = 149 * screenWidthToDeviceRatio;
            float realAdWidth = 966 * screenWidthToDeviceRatio;
            float realAdHeight = screenHeight / 2 - adViewMargin - adHeight - adViewMargin;//把view向上移一个adViewMargin的距离
            float finalWidth, finalHeight;//需要适配广告图片比例

            // At 1080 wide the container is 875 x 650 with mbw 1; at 720 wide it is 583 x 433 with
            // mbw about 0.667.
            finalWidth = 875 * screenWidthToDeviceRatio;
            finalHeight = 650 * screenWidthToDeviceRatio;
            int width = (int)finalWidth;
            int height = (int)finalHeight;
            float mbw = finalWidth / 875;
            LogManager.LogError("Native AD Screen.width=" + Screen.width + ",r=" + mbw);

            int gravity = 17;
            // Centered with a 2-pixel shift to the right, with its top at the midpoint plus
            // adHeight. At 1080 x 1920 this gives x = (1080-875)/2 + 2 = 104 and y = 960 + 149 =
            // 1109.
            int x = (Screen.width - width) / 2 + 2;
            int y = Screen.height / 2 + (int)adHeight;
            config.parentProperty = new ATNativeItemProperty(x, y, width, height, titleColor, descColor, gravity);

            //自定义描述性文字的属性
            x = (int)(30 * mbw);
            // The description starts just under the 500-unit main image, at design x 30 and 815
            // units wide, with a fixed height of 150 pixels.
            y = (int)(500f * mbw);
            width = (int)(815 * mbw);
            height = 150;
            gravity = 13;
            config.descProperty = new ATNativeItemProperty(x, y, width, height, titleColor, actionColor, gravity);

            //自定义主图的属性
            x = (int)(0 * mbw);
            y = (int)(0 * mbw);
            width = (int)(875 * mbw);
            height = (int)(500 * mbw);
            gravity = 17;
            LogManager.LogError("Native AD image x=" + x + ",y=" + y + ",width=" + width + ",height=" + height);
            config.mainImageProperty = new ATNativeItemProperty(x, y, width, height, titleColor, descColor, gravity);

            ATNativeAdView nativeAdSceneView = new ATNativeAdView(config);
            ATManager.anyThinkNativeAdView = nativeAdSceneView;
            UnityEngine.Debug.Log("Developer renderAdToScene--->");
            ATNativeAd.Instance.renderAdToScene(mPlacementId_native_all, nativeAdSceneView);
        }
        public bool readyNative()
        {
            bool ready = ATNativeAd.Instance.hasAdReady(mPlacementId_native_all);
            UnityEngine.Debug.Log("Developer isAdReady native....:" + ready);
            return ready;
        }
        public void cleanNative()
        {
            UnityEngine.Debug.Log("Developer cleanView native....");
            // Passes the view last stored by showNative or showNativeDown, so it targets the most
            // recent render.
            ATNativeAd.Instance.cleanAdView(mPlacementId_native_all, ATManager.anyThinkNativeAdView);
        }

        public bool readyInterstitialAd()
        {
            // Returns false before the first load, and after each new load until the listener's
            // flag is set.
            if ((interstitialCallback != null) && interstitialCallback.adReady)
            {
                return true;
            }
            return false;
        }

        public void removeBannerAd()
        {
            ATBannerAd.Instance.cleanBannerAd(mPlacementId_native_banner_all);
        }

        public void hideBannerAd()
        {
            ATBannerAd.Instance.hideBannerAd(mPlacementId_native_banner_all);
        }

        public void reshowBannerAd()
        {
            ATBannerAd.Instance.showBannerAd(mPlacementId_native_banner_all);
        }

        public bool readyBannerAd()
        {
            if ((bannerCallback != null) && bannerCallback.adReady)
            {
                return true;
            }
            return false;
        }

        public void showInterstitialAd(Action showsuccess)
        {
            // Requires loadInterstitialAd to have run once. Before that, interstitialCallback is
            // null and this assignment throws NullReferenceException. The action replaces any
            // earlier one on the shared listener.
            interstitialCallback.showEndAction = showsuccess;
            ATInterstitialAd.Instance.showInterstitialAd(mPlacementId_interstitial_all);
        }

        public void cleanVideoAD()
        {
            LogManager.LogWarning(new object[] { "Developer cleanad ...." });
            ATRewardedVideo.Instance.cleanAd(mPlacementId_rewardvideo_all);
        }

        public void loadVideo()
        {
            // The listener and the addsetting() options are registered only on the first load;
            // later calls just request a new ad for the same placement.
            if (callbackListener == null)
            {
                callbackListener = new ATCallbackListener();
                LogManager.Log(new object[] { "Developer init video....unitid:" + mPlacementId_rewardvideo_all });
                ATRewardedVideo.Instance.setListener(callbackListener);
                ATRewardedVideo.Instance.addsetting(mPlacementId_rewardvideo_all, addsetting());
            }
            Dictionary<string, string> localExtra = new Dictionary<string, string>();
            ATRewardedVideo.Instance.loadVideoAd(mPlacementId_rewardvideo_all, localExtra);
        }

        public void showVideo(Action successfunc, Action failfunc)
        {
            LogManager.LogWarning(new object[] { "Developer show video...." });
            // Requires a prior loadVideo, because callbackListener is null until then. Both
            // actions are set before showAd and replace those from the previous show on the shared
            // listener.
            callbackListener.rewardVideoFailAction = failfunc;
            callbackListener.rewardVideoSuccessAction = successfunc;
            ATRewardedVideo.Instance.showAd(mPlacementId_rewardvideo_all);
        }
    }
}
