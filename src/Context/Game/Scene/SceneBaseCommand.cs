/*
 * Base for scene commands; injection supplies the scene model and the scene signal manager.
 */
using com.bribevex.Common;
using com.bribevex.SDK;


namespace com.bribevex.Context.Game.Scene
{
    public abstract class SceneBaseCommand : CommandBase
    {
        [Inject]
        public SceneModel Model { get; set; }
        [Inject]
        public SceneSignalManager SignalManager { get; set; }
    }
}
