/*
 * Abstract view base matching the mediator base: derived broadcast views get the broadcast model
 * and signal manager by property injection.
 */
using UnityEngine;
using com.bribevex.Context.UI;
using com.bribevex.Common;
using com.bribevex.Context.Game.GuangBo;

namespace com.bribevex.Context.Game.GuangBo
{
    public abstract class GuangBoBaseUIView : UIView
    {
        protected GuangBoBaseUIView() { }

        [Inject]
        public GuangBoModel Model { get; set; }

        [Inject]
        public GuangBoSignalManager SignalManager { get; set; }
    }
}
