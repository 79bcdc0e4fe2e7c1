/*
 * Start command for the player context; Execute does nothing.
 */
using com.bribevex.Common;
using com.bribevex.SDK;

namespace com.bribevex.Context.Game.Player
{
	public class PlayerStartCommand : CommandBase
	{
        public override void Execute()
        {
        }
    }
}
