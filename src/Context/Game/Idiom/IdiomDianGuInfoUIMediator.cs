/*
 * Connects the IdiomDianGuInfo panel's Quit and GetButton listeners to closing the panel and to
 * IdiomDianGuInfoUIView.GetReward. The action map is created before base.OnRegister and set to
 * null after base.OnRemove, paired with adding and removing the OnClick listener.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomDianGuInfoUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public IdiomDianGuInfoUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);

            ViewEventTriggerActions = new Dictionary<SDK.UI.EventTriggerListener, System.Action>()
            {
                { View.Quit, () =>
                {
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                }},
                { View.GetButton, () =>
                {
                    View.GetReward();
                }},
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
