/*
 * Opens the QiPao dynamic effect under the injected parent. Once its view object is ready, it
 * writes the injected content into the first Text found in it.
 */
using com.bribevex.Context.Game.Scene;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.UI
{
    public class QiPaoCommand : UIBaseCommand
    {
        [Inject]
        public string Content { set; get; }
        [Inject]
        public Transform Parent { set; get; }

        public override void Execute()
        {
            ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.QiPao, Parent, null).Play(viewGameObject =>
            {
                // A missing view object or a missing Text leaves the effect without text rather
                // than throwing.
                if (null == viewGameObject) return;
                var text = viewGameObject.GetComponentInChildren<Text>();
                if (null == text) return;
                text.text = Content;

            });
        }
    }
}
