/*
 * Connects the training panel to its view. Each answer button passes its array index to the view's
 * click routine, and clicks are ignored once the round is done. Quit and the no-attempts OK button
 * both close the panel, and Start runs the view's start routine. The view's InitPanel is
 * subscribed to a shared init signal, so other code can reinitialise the panel while it is
 * registered. OnRemove unsubscribes it, so the signal no longer reaches a removed view.
 */
using System.Collections.Generic;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomXiuLianUIMediator : IdiomBaseUIMediator
    {
        [Inject] public IdiomXiuLianUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            SignalManager.ViewSignalManager.IdiomXiuLianInitPanel.AddListener(View.InitPanel);
            ArrayViewEventTriggerActions = new Dictionary<EventTriggerListener[], System.Action<int>>
            {
                {
                    View.ClickAnswers, (index) =>
                    {
                        if (View.IsDone) return;
                        View.ClickAnswersEvent(index);
                    }
                }
            };
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>
            {
                {
                    View.Quit, () => { UISignalManager.CloseUISignal.Dispatch(View.UIName); }
                },
                {
                    View.StartXiuLian, () => { View.StartXiuLianEvent(); }
                },
                {
                    View.NoTimesOk, () => { UISignalManager.CloseUISignal.Dispatch(View.UIName); }
                }
            };
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            SignalManager.ViewSignalManager.IdiomXiuLianInitPanel.RemoveListener(View.InitPanel);
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
            ArrayViewEventTriggerActions = null;
        }
    }
}
