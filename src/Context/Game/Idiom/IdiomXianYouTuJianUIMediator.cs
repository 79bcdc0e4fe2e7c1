/*
 * Wires the catalogue screen to the base mediator: the view's click signal goes to OnClick, and
 * Cancel plays the close sound and closes the screen by its UI name. OnRemove undoes both after
 * the base removal.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using System.Collections.Generic;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomXianYouTuJianUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public IdiomXianYouTuJianUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>(){
                    { View.Cancel, ()=>{
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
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
