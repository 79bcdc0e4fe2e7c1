/*
 * Connects the buttons of the injected IdiomTiaoZhanUIView to actions. Quit and Finish close that
 * view by name, ShowVideo asks for a video, and StartTiaoZhan and Continue both start the mode.
 */
using System;
using System.Collections.Generic;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomTiaoZhanUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public IdiomTiaoZhanUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);

            // The table is filled before base.OnRegister runs, and OnRemove clears it after
            // base.OnRemove.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>()
            {
                {View.Quit, () => { UISignalManager.CloseUISignal.Dispatch(View.UIName); }},
                {View.Finish, () => { UISignalManager.CloseUISignal.Dispatch(View.UIName); }},
                {View.ShowVideo, () => { View.ShowVideoEvent(); }},
                {View.StartTiaoZhan, () => { View.StartTiaoZhanEvent(); }},
                {View.Continue, () => { View.StartTiaoZhanEvent(); }}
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
