/*
 * Signal with no payload, used as the player context's start signal type.
 */
using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game.Player
{
	public class PlayerStartSignal : Signal
	{
	}
}
