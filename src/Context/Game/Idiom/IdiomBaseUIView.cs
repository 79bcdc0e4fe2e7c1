/*
 * Base for idiom screens, giving each injected access to the shared IdiomModel and
 * IdiomSignalManager.
 */
namespace com.bribevex.Context.Game.Idiom
{
    public abstract class IdiomBaseUIView : Context.UI.UIView
    {
        [Inject]
        public IdiomModel Model { get; set; }
        [Inject]
        public IdiomSignalManager SignalManager { get; set; }
    }
}
