using com.bribevex.SDK;
using com.bribevex.ChannelSDK;
using com.bribevex.Context.UI;
using UnityEngine;

namespace com.bribevex.Context.Game.Login
{
    //重连
    public class ReloginCommand : LoginBaseCommand
    {
        /// <summary>
        /// Static flag shared by all relogin commands; the quit command sets it before dispatching
        /// relogin.
        /// </summary>
        public static bool IsCanUse = true;
        /// <summary>
        /// Logs in again: the account that entered is dropped and the login screen opens. It runs
        /// once until the next login enters the game.
        /// </summary>
        public override void Execute()
        {
            if (!IsCanUse)
            {
                return;
            }
            IsCanUse = false;
            Model.AccountId = string.Empty;
            Model.Password = string.Empty;
            UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() {UIName = UIDefine.Name.Login});
        }
    }
}
