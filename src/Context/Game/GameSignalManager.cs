/*
 * Singleton holding the game context's signals, grouped into command, view and service containers
 * created once with the manager; only the service group declares a signal.
 */
using com.bribevex.Common;
using strange.extensions.signal.impl;
namespace com.bribevex.Context.Game
{
    public class GameSignalManager : Singleton<GameSignalManager>
    {
        public readonly CommandManager CommandSignalManager = new CommandManager();
        public readonly ViewManager ViewSignalManager = new ViewManager();
        public readonly ServiceManager ServiceSignalManager = new ServiceManager();

        public class CommandManager
        {
        }
        public class ViewManager
        {
        }

        public class ServiceManager
        {
            /// <summary>
            /// GameContext binds this signal to SendCGMessageCommand, so each Dispatch runs that
            /// command with its CommandParam injected as Param.
            /// </summary>
            public readonly Signal<SendCGMessageCommand.CommandParam> SendCGMessageSignal = new Signal<SendCGMessageCommand.CommandParam>();
        }
    }
}
