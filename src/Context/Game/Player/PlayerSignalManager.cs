/*
 * Singleton holding the player context's signal groups: one instance each for commands, views and
 * services. All three are created with the manager and cannot be replaced because the fields are
 * readonly. None of the three group classes declares any signals.
 */
using com.bribevex.Common;
using com.bribevex.SDK;

namespace com.bribevex.Context.Game.Player
{
    public class PlayerSignalManager : Singleton<PlayerSignalManager>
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

        }
    }
}
