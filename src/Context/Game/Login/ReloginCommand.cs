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
        public override void Execute()
        {
        }
    }
}
