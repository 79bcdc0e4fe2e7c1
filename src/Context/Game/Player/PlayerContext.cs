/*
 * Wires up the player context: it maps the PlayerSignalManager and PlayerModel singletons together
 * with PlayerStartCommand. It then binds the anti-addiction and real-name authentication views to
 * their mediators.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Context.Game.Player
{
	public class PlayerContext : SignalMVCSContext<PlayerStartSignal>
	{
		public PlayerContext(MonoBehaviour view) : base(view)
		{
        }

		protected override void MapBindings()
		{
			MapBindings<PlayerSignalManager, PlayerModel, PlayerStartCommand>(Singleton<PlayerSignalManager>.Instance, Singleton<PlayerModel>.Instance);
            BindUIView<AntiAddictionUIView, AntiAddictionUIMediator>();
            BindUIView<RealNameAuthenticationUIView, RealNameAuthenticationUIMediator>();
        }
	}
}
