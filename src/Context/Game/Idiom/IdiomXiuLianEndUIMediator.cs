/*
 * Connects the training end panel to its view. The view's click signal goes to the base click
 * handler, Quit closes the panel, and Restart runs the view's restart routine. The map is filled
 * before the base registers and cleared after the base removal.
 */
using System.Collections.Generic;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.OpenUICommand;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomXiuLianEndUIMediator : IdiomBaseUIMediator
    {
        [Inject] public IdiomXiuLianEndUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>
            {
                {View.Quit, () => { View.CloseUIEvent(); }},
                {View.Button, () => { View.ButtonEvent(); }}
            };
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }
}
