using strange.extensions.signal.impl;
using UnityEngine;
using com.bribevex.Context.UI;
using com.bribevex.Common;
using static com.bribevex.Common.ConfigManager;
using UnityEngine.SceneManagement;


namespace com.bribevex.Context.Game.Login
{
    /// <summary>
    /// Bound to ShowReloginMessageBoxSignal in LoginContext; dispatching that signal currently runs
    /// this empty body and shows nothing.
    /// </summary>
    public class ShowReloginMessageBoxCommand : LoginBaseCommand
    {
        public override void Execute()
        {
        }
    }
}
