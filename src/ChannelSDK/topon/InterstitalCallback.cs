using System;
using AnyThinkAds.Api;
using com.bribevex.Common;

namespace com.bribevex.ChannelSDK.topon
{
    /// <summary>
    /// Interstitial listener of TopOnADManager: a load sets adReady and calls loadSuccessAction; when
    /// the shown ad closes (or cannot be shown) the next one is loaded and showEndAction goes on with
    /// the game.
    /// </summary>
    public class InterstitalCallback : ATInterstitialAdListener
    {
        public bool adReady;
        public Action loadSuccessAction;
        public Action showEndAction;

        public void onInterstitialAdLoad(string unitId)
        {
            LogManager.Log("TopOn interstitial loaded ", unitId);
            adReady = true;
            if (loadSuccessAction != null)
            {
                loadSuccessAction();
            }
        }

        public void onInterstitialAdFailedToShow(string unitId)
        {
            LogManager.LogWarning("TopOn interstitial show fail ", unitId);
            ShowEnd();
        }

        public void onInterstitialAdClose(string unitId)
        {
            LogManager.Log("TopOn interstitial closed ", unitId);
            ShowEnd();
        }

        private void ShowEnd()
        {
            adReady = false;
            IdiomSDKManager.loadInterstitialAd(null);
            if (showEndAction != null)
            {
                showEndAction();
            }
        }
    }
}
