/*
 * Wires the close-tip dialog's buttons to its view: Close maps to CloseUI and Continue maps to
 * ContinueEvent. OnRegister builds the button-to-action map before calling base.OnRegister, and
 * OnRemove calls the base first, then unsubscribes and drops the map.
 */
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using IFix;
using strange.extensions.mediation.impl;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomXiuLianCloseTiShiUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public IdiomXiuLianCloseTiShiUIView View { get; set; }

        public override void OnRegister()
        {
            this.View.OnClickSignal.AddListener(new Action<SDK.UI.EventTriggerListener>(this.OnClick));
            IdiomXiuLianCloseTiShiUIMediator closeTiShiUiMediator = this;
            Dictionary<SDK.UI.EventTriggerListener, Action> dictionary = new Dictionary<SDK.UI.EventTriggerListener, Action>();
            dictionary.Add(this.View.Close, (Action)(() => this.View.CloseUI()));
            dictionary.Add(this.View.Continue, (Action)(() => this.View.ContinueEvent()));
            closeTiShiUiMediator.ViewEventTriggerActions = dictionary;
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // A new delegate for the same method and target compares equal, so this removes the
            // listener added in OnRegister.
            this.View.OnClickSignal.RemoveListener(new Action<SDK.UI.EventTriggerListener>(this.OnClick));
            this.ViewEventTriggerActions = (Dictionary<SDK.UI.EventTriggerListener, Action>)null;
        }
    }
}
