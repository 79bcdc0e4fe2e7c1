using com.bribevex.SDK.Network.GodSnow.Runtime;
using com.bribevex.Service;

namespace com.bribevex.Context.Game.Login
{
    public class LoginRefreshChooseServerCommand : LoginBaseCommand
    {
        /// <summary>
        /// This command has no action.
        /// </summary>
        public override void Execute()
        {
        }
    }
}
