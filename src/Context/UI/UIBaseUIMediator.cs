/*
 * Abstract mediator base. Derived UI mediators get the shared UI model and UI signal manager set
 * by property injection when the context creates them.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using com.bribevex.Common;

namespace com.bribevex.Context.UI
{
	/// <summary>
    /// UI相关的UIMediator基类，通过属性批量注入Model， SignalManager。
	/// </summary>
    public abstract class UIBaseUIMediator : UIMediator
    {
        protected UIBaseUIMediator() { }
    
        [Inject]
        public UIModel Model{get;set;}
    
        [Inject]
        public UISignalManager SignalManager{get;set;}
    }
}
