/*
 * Anti-addiction popup that shows the formatted end time in its tip text and counts down the
 * remaining time. While it is shown, a per-tick callback registered under _timeKey removes itself
 * and closes the popup once the remaining value reaches zero or below. Hiding the popup removes
 * the same key, so the countdown does not keep running after the view is gone.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using UnityEngine;
using com.bribevex.SDK.UI;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Player
{
	public class AntiAddictionUIView : PlayerBaseUIView
    {
        [AutoUIInject("Panel/Sure")]
        public EventTriggerListener Sure;
        [AutoUIInject("Panel/Tip")]
        public Text Tip;

        /// <summary>
        /// Key for the countdown entry; the registration and both removals must use this same
        /// value.
        /// </summary>
        private string _timeKey = "AntiAddictionUIView";

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            var endTimeStr = SystemTimeManager.GetTimeYearMonthDayHourMinuteSecondFormat(Singleton<AntiAddictionManager>.Instance.EndTime);
            LanguageManager.SetText(Tip, ManagerMediator.TextDict.GetString(TextDictType.AntiAddictionTip, endTimeStr));
            Singleton<CountDownTimeManager>.Instance.AddEveryDelegateToTimeCalc(_timeKey, Singleton<AntiAddictionManager>.Instance.RemainEndTime, t =>
            {
                if (t > 0)
                {
                    return;
                }
                Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc(_timeKey);
                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
            });
        }

        protected override void OnHide()
        {
            base.OnHide();
            Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc(_timeKey);
        }
    }
}
