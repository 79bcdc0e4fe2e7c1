/*
 * Receives TopOn's rewarded-video events. Load and reward events only log, and a failed play calls
 * the fail action. A close reloads the next video through IdiomSDKManager, then calls the success
 * or fail action depending on isReward. Either action may be null and is checked before it is
 * called.
 */
using System;
using AnyThinkAds.Api;
using com.bribevex.Common;

namespace com.bribevex.ChannelSDK.topon
{
    /// <summary>
    /// Rewarded-video listener of TopOnADManager: a closed video that earned its reward calls
    /// rewardVideoSuccessAction, a failed play calls rewardVideoFailAction, and the next video is
    /// loaded once one closes.
    /// </summary>
    public class ATCallbackListener : ATRewardedVideoListener
    {
        public Action rewardVideoSuccessAction;
        public Action rewardVideoFailAction;

        public void onRewardedVideoAdLoaded(string unitId)
        {
            LogManager.Log("TopOn video loaded ", unitId);
        }

        public void onRewardedVideoAdPlayFail(string unitId, string code, string message)
        {
            LogManager.LogWarning("TopOn video play fail ", unitId, code, message);
            if (rewardVideoFailAction != null)
            {
                rewardVideoFailAction();
            }
        }

        /// <summary>
        /// This only logs. The reward is decided at close, by the isReward flag.
        /// </summary>
        public void onReward(string unitId)
        {
            LogManager.Log("TopOn video reward ", unitId);
        }

        public void onRewardedVideoAdPlayClosed(string unitId, bool isReward)
        {
            LogManager.Log("TopOn video closed ", unitId, isReward);
            // The reload comes before the callbacks, so a new video is requested whatever the
            // callback then does.
            IdiomSDKManager.loadVideo();
            if (isReward)
            {
                if (rewardVideoSuccessAction != null)
                {
                    rewardVideoSuccessAction();
                }
            }
            else if (rewardVideoFailAction != null)
            {
                rewardVideoFailAction();
            }
        }
    }
}
