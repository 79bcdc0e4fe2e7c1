/*
 * Scene root that creates the player context in Awake, passing itself as the view.
 */
using UnityEngine;

namespace com.bribevex.Context.Game.Player
{
	public class PlayerRoot : ContextRoot<PlayerRoot, PlayerContext>
	{
		private void Awake()
		{
			Context = new PlayerContext(this);
		}
	}
}
