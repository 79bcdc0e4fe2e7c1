/*
 * Mediator for the buy confirmation box. It subscribes OnClick to the view's click signal and maps
 * the Quit element to closing this UI by name, with no sound, unlike the single-confirm box's
 * cancel. Removal unsubscribes after base removal and clears the map.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    public class MessageBoxBuyUIMediator : UIBaseUIMediator
    {       
        [Inject] public MessageBoxBuyUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                {View.Quit, () =>
                    {
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    }
                },
                
                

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
