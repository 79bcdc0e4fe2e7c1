/*
 * Dialog opened on top of an IdiomXiuLianUIView, which it receives as show parameter 0. CloseUI
 * advances XiuLianLevel, clears the use time, saves, and closes this dialog and the XiuLian UI if
 * that is active. ContinueEvent plays a rewarded video when one is ready. On success it reports
 * the reward, reinitialises the parent view, restarts its timer and closes this dialog.
 */
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;
using IFix;
using System;
using UnityEngine;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomXiuLianCloseTiShiUIView : IdiomBaseUIView
    {
        [AutoUIInject("Panel/Close")]
        public EventTriggerListener Close;

        [AutoUIInject("Panel/Continue")]
        public EventTriggerListener Continue;

        private IdiomXiuLianUIView _view;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            // The parent view is read once here; ShowVideoSuccess depends on it being set.
            this._view = this.ShowParams.GetParam<IdiomXiuLianUIView>(0);
        }

        public void CloseUI()
        {
            // The level is raised before CurrentXiuLianLevel and SaveData run, so the saved state
            // has the new level and zero use time.
            ++this.Model.IdiomActivity.XiuLianLevel;
            this.Model.IdiomActivity.CurrentXiuLianLevel(null);
            this.Model.IdiomActivity.XiuLianUseTime = 0;
            this.Model.IdiomActivity.SaveData();
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(this.UIName);
            // The XiuLian UI is closed only when it is currently active.
            if (!Singleton<UIModel>.Instance.IsUIActive(UIDefine.Name.IdiomXiuLian))
                return;
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.IdiomXiuLian);
        }

        public void ContinueEvent()
        {
            // When no video is ready, this only requests a load, and the player must press
            // Continue again.
            if (IdiomSDKManager.isVideoReady())
                IdiomSDKManager.showVideo(new Action(this.ShowVideoSuccess), new Action(this.ShowVideoFail));
            else
                IdiomSDKManager.loadVideo();
        }

        private void ShowVideoSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "xiuLianCloseTiShi");
            this._view.InitData(true);
            this._view.StartTime();
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(this.UIName);
        }

        /// <summary>
        /// On failure nothing changes, and the dialog stays open.
        /// </summary>
        private void ShowVideoFail()
        {
        }
    }
}
