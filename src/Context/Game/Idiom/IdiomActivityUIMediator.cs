/*
 * Wires the activity panel's four clickable elements to their actions. Quit closes the panel
 * through the close-UI signal under the view's UIName. The other three call IdiomActivityUIView's
 * event methods, which open further panels. The action map is built before base.OnRegister runs
 * and cleared after base.OnRemove, and OnClick is added and removed as a pair with it.
 */
using DG.Tweening;
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;
using Random = UnityEngine.Random;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomActivityUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public IdiomActivityUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);

            ViewEventTriggerActions = new Dictionary<SDK.UI.EventTriggerListener, System.Action>()
            {          
                { View.Quit, () =>
                {
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                }},
                { View.IdiomDianGu, () =>
                {
                    View.IdiomDianGuEvent();
                }},
                { View.XiuLian, () =>
                {
                    View.XiuLianEvent();
                } },
                { View.TiaoZhan, () =>
                {
                    View.IdiomTiaoZhanEvent();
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
