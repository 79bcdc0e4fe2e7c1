/*
 * Binds the two buttons of the TiLi panel. Quit plays the close sound and closes the panel, and
 * GetTiLi hands off to the view's GetTiLiEvent. The listener and the action table are set up in
 * OnRegister and removed in OnRemove.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.UIDefine;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomGetTiLiUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public IdiomGetTiLiUIView View { get; set; }

        //视图注册时调用
        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);


            //按钮点击事件列表
            ViewEventTriggerActions = new System.Collections.Generic.Dictionary<SDK.UI.EventTriggerListener, System.Action>
            {
                {View.Quit,()=>
                {
                    // The close sound is played before the close signal is dispatched, so it plays
                    // even as the panel goes away.
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                }
                },
                {View.GetTiLi,()=>
                {
                    // The full-TiLi and video-readiness checks live in the view, so this mediator
                    // holds no state of its own.
                    View.GetTiLiEvent();
                }
                },
            };

            base.OnRegister();
        }

        //视图移除时调用
        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }
}
