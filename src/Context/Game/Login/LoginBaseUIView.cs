/*
 * Abstract base for login views that receives the shared LoginSignalManager by injection.
 */
using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Login
{
    public abstract class LoginBaseUIView : Context.UI.UIView
    {

        [Inject]
        public LoginSignalManager SignalManager { get; set; }
    }
}
