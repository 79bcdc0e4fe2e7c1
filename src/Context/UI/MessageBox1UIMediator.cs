
/*
 * Mediator for the first message box: it subscribes the base OnClick handler to the view's click
 * signal while registered and drops it on removal.
 */
namespace com.bribevex.Context.UI
{
    public class MessageBox1UIMediator : UIBaseUIMediator
    {       
        [Inject] public MessageBox1UIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            // This mediator never builds a trigger-action map, but it still clears the map after
            // base removal.
            ViewEventTriggerActions = null;
        }
    }
}
