/*
 * Ends a training round. The panel reads the training view from show parameter 0, shows how many
 * questions were answered and counts the free attempts left as 3 minus the training count.
 * Restarting uses up an attempt, clears the used time and stamps the server time. It then closes
 * this panel together with the explanation and close-hint panels. Finally it either resumes the
 * training view, when attempts remain, or reinitialises it, and saves the activity.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.OpenUICommand;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomXiuLianEndUIView : IdiomBaseUIView
    {
        [AutoUIInject("Panel/Cancel")] public EventTriggerListener Quit;
        [AutoUIInject("Panel/Content")] public Text AnswerTimes;
        [AutoUIInject("Panel/Restart")] public EventTriggerListener Button;
        [AutoUIInject("Panel/Restart/Value")] public Text ButtonText;
        [AutoUIInject("Panel/Times")] public Text Times;
        private IdiomXiuLianUIView _view;
        private int _times;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            _view = ShowParams.GetParam<IdiomXiuLianUIView>(0);
            AnswerTimes.text = ManagerMediator.TextDict.GetString(TextDictType.IdiomXiuLianAnswer, _view.CurrentIndex);
            // Example: a training count of 1 leaves 2 attempts, which gives the add-time label and
            // a visible count of 2. A count of 3 leaves 0, which gives the ad label and hides the
            // count.
            _times = 3 - Model.IdiomActivity.XiuLianTimes;
            ButtonText.text = ManagerMediator.TextDict.GetString(_times > 0
                ? TextDictType.IdiomElementBtnAddTime
                : TextDictType.IdiomElementBtnAdTime);
            Times.gameObject.SetActiveSilent(_times > 0);
            Times.text = ManagerMediator.TextDict.GetString(TextDictType.IdiomXiuLianTimes, _times);
        }

        public void CloseUIEvent(bool isHaveTimes = false)
        {
            // All three panels are closed whichever of them is open.
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.IdiomXiuLianExplain);
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.IdiomXiuLianCloseTiShi);
            if (isHaveTimes)
            {
                Model.IdiomActivity.PreXiuLianTime = ManagerMediator.SystemTimeManager.ServerTime;
                // Resuming needs a fresh start time, so the stamp is set before the panel is
                // refreshed.
                _view.RefreshPanel(true);
            }
            else
            {
                _view.InitPanel();
            }
        }

        public void ButtonEvent()
        {
            Model.IdiomActivity.XiuLianUseTime = 0;
            Model.IdiomActivity.XiuLianTimes++;
            Model.IdiomActivity.PreXiuLianTime = ManagerMediator.SystemTimeManager.ServerTime;
            // The check uses the count after the increment. A count that was 1 becomes 2, which
            // leaves 1 and refreshes the panel. A count that was 2 becomes 3, which leaves 0 and
            // reinitialises it.
            CloseUIEvent(3 - Model.IdiomActivity.XiuLianTimes > 0);
            // Saving happens after the panels are closed and the training view is updated.
            Model.IdiomActivity.SaveData();
        }
    }
}
