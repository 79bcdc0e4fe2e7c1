/*
 * Abstract base for UI views. The shared UI signal manager is set on it by property injection, so
 * views can dispatch UI signals themselves.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using com.bribevex.Common;
using com.bribevex.SDK;


namespace com.bribevex.Context.UI
{
	/// <summary>
    /// UI相关的UIView基类，通过属性注入SignalManager。
	/// </summary>
    public abstract class UIBaseUIView : UIView
    {
        protected UIBaseUIView() { }
        
        [Inject]
        public UISignalManager SignalManager{get;set;}
    }
}
