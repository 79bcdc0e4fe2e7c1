/*
 * Mediator for the two-button message box: it wires the view's left and right buttons so that each
 * runs the callback the view was given and then asks for the box to be closed by its UI name.
 */
using com.bribevex.SDK.UI;
using System.Collections.Generic;

namespace com.bribevex.Context.UI
{
    public class MessageBoxUIMediator : UIBaseUIMediator
    {
        [Inject]
        public MessageBoxUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            // Each entry runs the view's stored callback first, skipping it when it is null, and
            // only then dispatches the close signal, so the callback always runs before the close
            // request goes out.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>()
            {
                { View.LeftButton,() =>
                {
                    View.LeftButtonClickAction?.Invoke();
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                } },

                { View.RightButton,() =>
                {
                    View.RightButtonClickAction?.Invoke();
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                } },
            };

            base.OnRegister();
        }

        public override void OnRemove()
        {
            // Teardown runs in the reverse order of OnRegister: base first, then the click
            // listener and the action map.
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }
}
