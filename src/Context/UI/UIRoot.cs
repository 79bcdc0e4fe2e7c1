/*
 * MonoBehaviour host for the UI context. On Awake it publishes itself as the shared instance,
 * creates the UI context and keeps itself alive across scene loads.
 */
using UnityEngine;

using com.bribevex.Common;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 用于UI系统的Context, 用于 MonoBehaviour Hoster
    /// </summary>
    public class UIRoot : ContextRoot<UIRoot, UIContext>
    {
        void Awake()
        {
            s_Instance = this;
            Context = new UIContext(this);

            DontDestroyOnLoad(this);
        }

    }
}
