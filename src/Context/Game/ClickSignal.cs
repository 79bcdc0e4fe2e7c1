/*
 * Strange signal type whose dispatches carry one EventTriggerListener argument.
 */
namespace com.bribevex.Context.Game
{
    public class ClickSignal : strange.extensions.signal.impl.Signal<com.bribevex.SDK.UI.EventTriggerListener>
    {
    }
}
