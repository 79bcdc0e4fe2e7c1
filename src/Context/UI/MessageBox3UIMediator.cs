/*
 * Mediator for the single-confirm message box. On register it subscribes OnClick to the view's
 * click signal and builds a trigger-action map with one entry, for the Cancel button. The map is
 * filled before base.OnRegister runs. On removal the listener is dropped after base removal and
 * the map is cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.SDK;

using com.bribevex.SDK.UI;
using DataPacker;

namespace com.bribevex.Context.UI
{
    public class MessageBox3UIMediator : UIBaseUIMediator
    {       
        [Inject] public MessageBox3UIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            // Without a show parameter the Cancel button keeps this action: play the close sound
            // and close this UI.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                {
                    View.Cancel, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                        // Closes the UI by the view's own name, right after the close sound is
                        // requested.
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
