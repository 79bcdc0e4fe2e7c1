/*
 * Base for player commands; injection supplies the player model, the player signal manager and the
 * IGSService service.
 */
using com.bribevex.Common;
using com.bribevex.SDK;

namespace com.bribevex.Context.Game.Player
{
    public abstract class PlayerBaseCommand : CommandBase
    {
        [Inject]
        public PlayerModel Model { get; set; }
        [Inject]
        public PlayerSignalManager SignalManager { get; set; }
        [Inject]
        public IGSService Service { get; set; }
    }
}
