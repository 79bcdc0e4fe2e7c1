/*
 * Command base for the game context, adding an injected GameModel and IGSService to the shared
 * command dependencies.
 */
using com.bribevex.Common;
using strange.extensions.command.impl;
using com.bribevex.SDK;


namespace com.bribevex.Context.Game
{
	public abstract class GameBaseCommand : CommandBase
	{
		protected GameBaseCommand()
		{
			
		}

		[Inject]
		public GameModel Model { get; set; }

		[Inject]
		public IGSService Service { get; set; }
	}
}
