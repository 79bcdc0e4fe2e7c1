/*
 * Base for player UI views, giving each one the injected player model and player signal manager.
 */
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Player
{
	public abstract class PlayerBaseUIView : UIView
    {
        [Inject]
        public PlayerModel Model { get; set; }
        [Inject]
        public PlayerSignalManager SignalManager { get; set; }
    }
}
