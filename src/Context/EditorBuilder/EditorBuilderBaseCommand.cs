/*
 * Abstract base for EditorBuilder commands that gives each one the shared model and signal manager
 * through [Inject] properties.
 */
namespace com.bribevex.Context.EditorBuilder
{
    public abstract class EditorBuilderBaseCommand : CommandBase
    {
        [Inject]
        public EditorBuilderModel Model { get; set; }
        [Inject]
        public EditorBuilderSignalManager SignalManager { get; set; }
    }
}
