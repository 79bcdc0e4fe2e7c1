/*
 * Mediator for the anti-addiction popup: it subscribes to the view's click signal and maps the
 * Sure button to closing the popup and then quitting the app. OnRegister fills the click map
 * before calling the base, and OnRemove clears it after the base has run.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex.Context.Game.Player
{
	public class AntiAddictionUIMediator : PlayerBaseUIMediator
	{
        [Inject]
        public AntiAddictionUIView View { get; set; }

		public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                {View.Sure, ()=>
                {
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    UnitySingletonPersistent<PlatformDevice>.Instance.QuitApp();
                } },
            };
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
	}
}
