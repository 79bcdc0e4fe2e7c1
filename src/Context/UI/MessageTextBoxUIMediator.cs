/*
 * Mediator for the scrolling text message box, whose single Quit button dispatches the close
 * signal with the view's UI name; it sets up and tears down its listeners in the same order as the
 * two-button box.
 */
using com.bribevex.SDK.UI;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Context.UI
{
    public class MessageTextBoxUIMediator : UIBaseUIMediator
    {
        [Inject]
        public MessageTextBoxUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>()
            {
                { View.Quit,() =>
                {
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                } }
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
