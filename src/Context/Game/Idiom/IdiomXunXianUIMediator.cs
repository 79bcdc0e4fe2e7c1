/*
 * Binds the find screen through the base mediator: the click signal goes to OnClick, and each
 * XunButtons entry calls View.XunXian with its index. The single-button map is left empty, and
 * both maps are cleared after the base removal.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using System.Collections.Generic;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomXunXianUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public IdiomXunXianUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ArrayViewEventTriggerActions = new Dictionary<EventTriggerListener[], System.Action<int>>()
            {
                {View.XunButtons,(index)=>{
                    View.XunXian(index);
                }},
            };
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>();
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            ArrayViewEventTriggerActions = null;
            ViewEventTriggerActions = null;
        }
    }
}
