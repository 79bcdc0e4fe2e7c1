/*
 * Abstract UIView base that gives game views the injected GameSignalManager.
 */
namespace com.bribevex.Context.Game
{
    public abstract class GameBaseUIView : com.bribevex.Context.UI.UIView
    {
        [Inject]
        public GameSignalManager SignalManager { get; set; }
    }
}
