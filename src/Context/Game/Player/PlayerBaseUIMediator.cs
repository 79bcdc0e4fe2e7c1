/*
 * Base for player UI mediators, giving each one the injected player model and signal manager.
 */
using strange.extensions.mediation.impl;

namespace com.bribevex.Context.Game.Player
{
	public abstract class PlayerBaseUIMediator : UIMediator
	{
		[Inject]
		public PlayerModel Model { get; set; }
		[Inject]
		public PlayerSignalManager SignalManager { get; set; }
	}
}
