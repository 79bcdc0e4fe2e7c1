/*
 * Connects IdiomFillInTheBlankUIView to its signals and buttons. OnRegister subscribes the view's
 * click signal and three global view signals, including the next-level signal that the success
 * view's showAdEnd dispatches, and fills the button-to-action map before base.OnRegister runs.
 * OnRemove calls the base first, then removes the same listeners and clears the map.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using strange.extensions.context.api;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomFillInTheBlankUIMediator : IdiomBaseUIMediator
    {
        [Inject] public IdiomFillInTheBlankUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            SignalManager.ViewSignalManager.IdiomFillInTheBlankNextLevelSignal.AddListener(View.NextLevel);
            SignalManager.ViewSignalManager.IdiomFillInTheBlankUIRefreshSignal.AddListener(View.Refresh);
            SignalManager.ViewSignalManager.IdiomFillInTheBlankUIRedPacketRefreshSignal.AddListener(View.RedPacketButtonView.Refresh);
            // Each button maps to a single view call; Quit closes this view by its UIName.
            ViewEventTriggerActions = new Dictionary<SDK.UI.EventTriggerListener, Action>(){
                { View.Quit, ()=>{ UISignalManager.CloseUISignal.Dispatch(View.UIName); } },
                { View.Reset, ()=>{ View.Restart(); } },
                { View.Hint, ()=>{ View.HintEvent(); } },
                { View.Explain, ()=>{ View.ExplainEvent(); } },
                { View.Deblocking, ()=>{ View.DeblockingEvent(); } },
                { View.GotoLevel, ()=>{ View.GotoLevelEvent(); } },
            };
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            SignalManager.ViewSignalManager.IdiomFillInTheBlankNextLevelSignal.RemoveListener(View.NextLevel);
            SignalManager.ViewSignalManager.IdiomFillInTheBlankUIRefreshSignal.RemoveListener(View.Refresh);
            SignalManager.ViewSignalManager.IdiomFillInTheBlankUIRedPacketRefreshSignal.RemoveListener(View.RedPacketButtonView.Refresh);
            ViewEventTriggerActions = null;
        }
    }
}
