/*
 * Abstract base for scene UI mediators that gives each subclass the injected scene model and scene
 * signal manager.
 */
namespace com.bribevex.Context.Game.Scene
{
    public abstract class SceneBaseUIMediator : UIMediator
    {
        [Inject]
        public SceneModel Model { set; get; }

        [Inject]
        public SceneSignalManager SignalManager { set; get; }

        protected SceneBaseUIMediator()
        {
        }
    }
}
