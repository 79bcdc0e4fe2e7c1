/*
 * Mediator for the connection box. It only wires OnClick to the view's click signal and builds no
 * trigger-action map, since the view binds Confirm itself.
 */
using com.bribevex.Common;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.UI
{
    public class MessageBoxConnectionUIMediator : UIBaseUIMediator
    {       
        [Inject] public MessageBoxConnectionUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            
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
