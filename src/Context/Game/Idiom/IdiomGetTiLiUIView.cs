/*
 * Shows the TiLi panel and lets the player refill TiLi by watching a video. Refresh compares
 * Model.TiLi with MaxTiLiCount and picks one of three states (empty, full, in between), setting
 * the texts, the button sprite and whether the button takes taps. InitAfterShow runs Refresh on
 * each show. A successful video refills TiLi, refreshes the main and fill-in-the-blank screens,
 * and closes the panel. The native ad is reloaded in Refresh and shown again on hide.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomGetTiLiUIView : IdiomBaseUIView
    {
        [AutoUIInject("Panel/Cancel", 0, false)]
        public SDK.UI.EventTriggerListener Quit;

        [AutoUIInject("Panel/GetTiLi", 0, false)]
        public SDK.UI.EventTriggerListener GetTiLi;

        /// <summary>
        /// This is bound to the same node as GetTiLi, so toggling its raycastTarget decides whether
        /// the button receives taps at all.
        /// </summary>
        [AutoUIInject("Panel/GetTiLi", 0, false)]
        public Image GetTiLiIcon;

        [AutoUIInject("Panel/Title/Value", 0, false)]
        public Text Title;

        [AutoUIInject("Panel/GetTiLi/Value", 0, false)]
        public Text GetCount;

        [AutoUIInject("Panel/Content", 0, false)]
        public Text Content;

        [AutoUIInject("Panel/TiLiIcon/Value", 0, false)]
        public Image TiLiCount;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            Refresh();
        }

        public void Refresh()
        {
            // The float cast avoids integer division. For example, TiLi 3 of a maximum of 10 gives
            // a fill of 0.3 rather than 0.
            TiLiCount.fillAmount = ((float) Model.TiLi / Singleton<IdiomModel>.Instance.MaxTiLiCount);
            // The empty case is tested first, so TiLi at or below zero always shows the use-up
            // title, whatever the maximum is.
            if (Model.TiLi <= 0)
            {
                LanguageManager.SetText(Title, ManagerMediator.TextDict.GetString(TextDictType.TiLiUseUp));
                LanguageManager.SetText(Content, ManagerMediator.TextDict.GetString(TextDictType.LookVideoGetTiLiHint));
                SDK.RSpriteLoader.SetSprite(GetTiLiIcon, SpriteId.Button_Normal_03, false);
                GetTiLiIcon.raycastTarget = true;
                LanguageManager.SetText(GetCount,
                    ManagerMediator.TextDict.GetString(TextDictType.GetTiLi, Singleton<IdiomModel>.Instance.LookVideoGetTiLiCount));
            }
            else if (Model.TiLi >= Singleton<IdiomModel>.Instance.MaxTiLiCount)
            {
                LanguageManager.SetText(Title, ManagerMediator.TextDict.GetString(TextDictType.LookVideoGetTiLi));
                LanguageManager.SetText(Content, ManagerMediator.TextDict.GetString(TextDictType.TiLiFull));
                SDK.RSpriteLoader.SetSprite(GetTiLiIcon, SpriteId.Button_Normal_04, false);
                // When TiLi is full, the greyed button stops taking taps, and GetTiLiEvent repeats
                // the same check as a guard.
                GetTiLiIcon.raycastTarget = false;
                LanguageManager.SetText(GetCount, ManagerMediator.TextDict.GetString(TextDictType.TiLiAlreadyFull));
            }
            else
            {
                LanguageManager.SetText(Title, ManagerMediator.TextDict.GetString(TextDictType.LookVideoGetTiLi));
                LanguageManager.SetText(Content, ManagerMediator.TextDict.GetString(TextDictType.LookVideoGetTiLiHint));
                SDK.RSpriteLoader.SetSprite(GetTiLiIcon, SpriteId.Button_Normal_03, false);
                GetTiLiIcon.raycastTarget = true;
                LanguageManager.SetText(GetCount,
                    ManagerMediator.TextDict.GetString(TextDictType.GetTiLi, Singleton<IdiomModel>.Instance.LookVideoGetTiLiCount));
            }

            // The native ad is only cleared and reloaded when it is currently meant to show.
            // OnHide later displays it if it is ready.
            if (ChannelSDK.IdiomSDKManager.isShowNative)
            {
                ChannelSDK.IdiomSDKManager.cleanNative();
                ChannelSDK.IdiomSDKManager.loadNative();
            }
        }

        public void GetTiLiEvent()
        {
            // This guard stops a video being shown when TiLi is already at or above the maximum.
            if (Model.TiLi >= Singleton<IdiomModel>.Instance.MaxTiLiCount)
            {
                return;
            }

            if (ChannelSDK.IdiomSDKManager.isVideoReady())
            {
                ChannelSDK.IdiomSDKManager.showVideo(showVideoSuccess, showVideoFail);   
            }
            else
            {
                // If no video is ready, only a load is requested, so the player has to tap again
                // once it is ready.
                ChannelSDK.IdiomSDKManager.loadVideo();
            }
        }

        void showVideoSuccess()
        {
            // The reward is reported before TiLi changes. SetTiLi is then passed MaxTiLiCount.
            ChannelSDK.AllSDKManager.RewardReport("rewardSuccess", "tili");
            //获得体力
            Model.SetTiLi(Singleton<IdiomModel>.Instance.MaxTiLiCount);
            //游戏界面刷新体力值
            SignalManager.ViewSignalManager.IdiomMainUIRefreshSignal.Dispatch();
            // Both screens are refreshed before the panel closes, so the TiLi they show matches
            // the model.
            SignalManager.ViewSignalManager.IdiomFillInTheBlankSuccessUIRefreshSignal.Dispatch();
            //关闭界面
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
        }

        /// <summary>
        /// A failed video does nothing, so the panel stays open in its current state.
        /// </summary>
        void showVideoFail()
        {

        }

        protected override void OnHide()
        {
            base.OnHide();
            // The native ad is shown on hide only when the flag is set and the SDK reports the ad
            // as ready.
            if (ChannelSDK.IdiomSDKManager.isShowNative && ChannelSDK.IdiomSDKManager.readyNative())
            {
                ChannelSDK.IdiomSDKManager.showNative();
            }
        }
    }
}
