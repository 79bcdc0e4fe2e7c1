/*
 * Shows the player's TiLi and Gold in a title bar and keeps a countdown going until TiLi is full.
 * Refresh reads the current values from the IdiomModel singleton. If TiLi is already at maximum,
 * it only shows the full text; otherwise it registers a per-tick delegate with
 * CountDownTimeManager under the caller's timeKey. Each tick applies recovery through
 * SetTiLiAndStartRecoverTime, rewrites the labels, and removes the timer entry once TiLi is full.
 * Clicking the TiLi event icon opens the IdiomGetTiLi UI through the open-UI signal.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using IFix;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomUITitleElementView : com.bribevex.Context.UI.UIElementView
    {
        [AutoUIInject("TiLi/Icon")]
        public Transform TiLiIcon;

        [AutoUIInject("TiLi/Value")]
        public Text TiLiValue;

        [AutoUIInject("TiLi/State")]
        public Text TiLiState;

        [AutoUIInject("TiLi/EventIcon")]
        public EventTriggerListener GetTiLi;

        [AutoUIInject("Gold/Value")]
        public Text GoldValue;

        public IdiomUITitleElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate)
          : base(elementViewTransform, onClickDelegate)
        {
        }

        /// <summary>
        /// timeKey names the countdown entry, so the tick delegate can later remove itself with
        /// RemoveFromTimeCalc.
        /// </summary>
        public void Refresh(string timeKey)
        {
            LanguageManager.SetText(this.TiLiValue, Singleton<IdiomModel>.Instance.TiLi.ToString());
            LanguageManager.SetText(this.GoldValue, Singleton<IdiomModel>.Instance.Gold.ToString());
            if (Singleton<IdiomModel>.Instance.IsMaxTiLi)
                LanguageManager.SetText(this.TiLiState, ManagerMediator.TextDict.GetString(TextDictType.AlreadyFull));
            else
                Singleton<CountDownTimeManager>.Instance.AddEveryDelegateToTimeCalc(timeKey, (float)Singleton<IdiomModel>.Instance.RemainRecoverTiLiTime, (CountDownTimeManager.TimeCalcIntDelegate)(pTime =>
                {
                    // pTime is the total time left. At zero or below, this branch sets the full
                    // text directly without checking IsMaxTiLi, and it does not remove the timer
                    // entry.
                    if (pTime <= 0)
                    {
                        Singleton<IdiomModel>.Instance.SetTiLiAndStartRecoverTime();
                        LanguageManager.SetText(this.TiLiState, ManagerMediator.TextDict.GetString(TextDictType.AlreadyFull));
                        LanguageManager.SetText(this.TiLiValue, Singleton<IdiomModel>.Instance.TiLi.ToString());
                    }
                    else
                    {
                        // Each tick recomputes TiLi from the model first, so the value label and
                        // the full check below read the updated count.
                        Singleton<IdiomModel>.Instance.SetTiLiAndStartRecoverTime();
                        LanguageManager.SetText(this.TiLiValue, Singleton<IdiomModel>.Instance.TiLi.ToString());
                        if (Singleton<IdiomModel>.Instance.IsMaxTiLi)
                        {
                            LanguageManager.SetText(this.TiLiState, ManagerMediator.TextDict.GetString(TextDictType.AlreadyFull));
                            Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc(timeKey);
                        }
                        else
                        {
                            // Converts the total remaining time into the time left for the next
                            // single point, then shows it in hour-minute-second format.
                            int num = Singleton<IdiomModel>.Instance.RemainRecoverOneTiLiTime(pTime);
                            LanguageManager.SetText(this.TiLiState, SystemTimeManager.GetTimeHourMinuteSecondFormat(num));
                        }
                    }
                }));
            // The handler is assigned rather than added, so calling Refresh again still leaves
            // exactly one click handler on the icon.
            this.GetTiLi.OnClickDelegate = (EventTriggerListener.PointerDelegate)((go, data) => this.GetTiLiEvent());
        }

        public void GetTiLiEvent() => Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
        {
            UIName = UIDefine.Name.IdiomGetTiLi
        });

    }

}
