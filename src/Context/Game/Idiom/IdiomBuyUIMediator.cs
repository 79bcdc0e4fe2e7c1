/*
 * Mediator for the item purchase dialog. It subscribes OnClick to the view's click signal and maps
 * the Cancel, Buy and FreeGet triggers to actions. OnRemove undoes both.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using strange.extensions.signal.impl;
using System.Collections.Generic;

namespace com.bribevex.Context.Game.Idiom
{
    /// 道具购买
    public class IdiomBuyUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public IdiomBuyUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>
            {
                {View.Cancel , () =>
                {
                    // Cancel plays the close sound and closes this dialog by its UI name; Buy and
                    // FreeGet only delegate to the view.
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                }},
                {View.Buy , ()=>
                {
                    View.BuyEvent();
                }},
                {View.FreeGet , ()=>
                {
                    View.FreeGetEvent();
                }}
            };
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            // The map is dropped after the base removal runs.
            ViewEventTriggerActions = null;
        }
    }
}
