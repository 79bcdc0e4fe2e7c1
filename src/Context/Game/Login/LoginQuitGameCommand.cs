/*
 * Re-arms ReloginCommand's one-shot flag before dispatching the relogin signal, then logs out of
 * all channel SDKs.
 */
using com.bribevex.ChannelSDK;
using com.bribevex.Common;

namespace com.bribevex.Context.Game.Login
{
    public class LoginQuitGameCommand : LoginBaseCommand
    {
        public override void Execute()
        {
            ReloginCommand.IsCanUse = true;
            Singleton<LoginSignalManager>.Instance.CommandSignalManager.ReloginSignal.Dispatch();
            AllSDKManager.Logout();
        }
    }
}
