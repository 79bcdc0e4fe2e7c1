/*
 * Handles red-packet events. On init it tells the main and fill-in-the-blank idiom UIs to refresh
 * their red-packet buttons without animation. On open, the first packet is given free. Later
 * packets either play a rewarded video that is already ready or ask for one to load.
 */
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.ChannelSDK;
using com.bribevex.Context.Game.Idiom;
using com.bribevex;


namespace jalrorio
{
    public class RedPacketListenerCustom : RedPacketListener
    {
        public RedPacketListenerCustom()
        {

        }

        public void onInitSuccess()
        {
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomMainUIRedPacketRefreshSignal.Dispatch(new RedPacketButtonParameter() { IsCanPlayRedPacketAnimation = false, IsRefreshButton = true});
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomFillInTheBlankUIRedPacketRefreshSignal.Dispatch(new RedPacketButtonParameter() { IsCanPlayRedPacketAnimation = false, IsRefreshButton = true });
        }
        public void onOpen()
        {
            // The first opening skips the video, and the flag is saved before the reward is
            // granted. Every later open therefore goes through the video path.
            if (!Singleton<IdiomModel>.Instance.FirstRedPacketIsGet)
            {
                Singleton<IdiomModel>.Instance.FirstRedPacketIsGet = true;
                Singleton<IdiomModel>.Instance.SaveData();
                showVideoSuccess();
                return;
            }
            if (IdiomSDKManager.isVideoReady())
            {
                LogManager.LogWarning(
                    "微信  加载视频成功"
                );
                IdiomSDKManager.showVideo(showVideoSuccess, showVideoFail);
            }
            else
            {
                LogManager.LogWarning(
                    "微信  加载视频失败"
                );
                // Nothing is granted or retried on this path. The player has to open again once
                // loading has finished.
                IdiomSDKManager.loadVideo();
            }
        }

        void showVideoSuccess()
        {
            LogManager.LogWarning(
                "微信  播放完视频  发放奖励"
            );
            IdiomSDKManager.interstitialCount = -1;  //视频成功了重置计数
            RedPacketManager.Instance.OpenRedPacket();
            // The grant is stamped with server time rather than the device clock.
            Singleton<IdiomModel>.Instance.LastGetRedPacketTime = ManagerMediator.SystemTimeManager.ServerTime;
            AllSDKManager.RewardReport("rewardSuccess", "openRedPacket");
        }
        /// <summary>
        /// A failed video only logs. No reward is granted and no model state changes.
        /// </summary>
        void showVideoFail()
        {
            LogManager.LogWarning(
                "微信  视频失败"
            );
        }
    }
}
