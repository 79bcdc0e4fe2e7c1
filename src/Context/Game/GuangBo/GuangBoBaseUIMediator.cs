/*
 * Abstract mediator base: derived broadcast mediators get the broadcast model and signal manager
 * injected as properties instead of looking them up.
 */
using strange.extensions.mediation.impl;
using com.bribevex.Context.UI;
using com.bribevex.Context.Game.GuangBo;
using com.bribevex.Common;

namespace com.bribevex.Context.Game.GuangBo
{
    public abstract class GuangBoBaseUIMediator : UIMediator
    {
        protected GuangBoBaseUIMediator() : base() { }

        [Inject]
        public GuangBoModel Model { get; set; }

        [Inject]
        public GuangBoSignalManager SignalManager { get; set; }

    }
}
