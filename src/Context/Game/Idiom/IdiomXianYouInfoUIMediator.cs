/*
 * Connects the companion info panel. Its clicks go to the shared OnClick handler, and Cancel plays
 * the close sound, then closes the panel by its UIName. The action map is built before
 * base.OnRegister runs, and it is dropped after base.OnRemove.
 */
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using System.Collections.Generic;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomXianYouInfoUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public IdiomXianYouInfoUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>
            {
                {View.Cancel, () =>
                {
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
