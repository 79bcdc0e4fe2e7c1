/*
 * Abstract base for EditorBuilder UI mediators that receives the shared model and signal manager
 * through [Inject] properties.
 */
namespace com.bribevex.Context.EditorBuilder
{
    public abstract class EditorBuilderBaseUIMediator : UIMediator
    {
        [Inject]
        public EditorBuilderModel Model { get; set; }
        [Inject]
        public EditorBuilderSignalManager SignalManager { get; set; }
    }
}
