/*
 * Handles the confirm button of the reward panel. A click closes this panel and then closes
 * whichever of the IdiomXunXian, IdiomXiuLianExplain and IdiomXiuLianCloseTiShi panels are still
 * active. It then asks an open IdiomXiuLian panel to reinitialise and fires at most one follow-up
 * signal chosen by the activity flags. OnRegister builds the click-action table before calling the
 * base, and OnRemove clears it after the base has run.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.UIDefine;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomGetSomethingSuccessUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public IdiomGetSomethingSuccessUIView View { get; set; }

        //视图注册时调用
        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);

            //按钮点击事件列表
            ViewEventTriggerActions = new System.Collections.Generic.Dictionary<SDK.UI.EventTriggerListener, System.Action>
            {
                {View.Ok,()=>
                {
                    // This panel closes first, so the other panels are closed and the follow-up
                    // signals fire with the reward panel already gone.
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    if (UIModel.IsUIActive(Name.IdiomXunXian))
                    {
                        UISignalManager.CloseUISignal.Dispatch(Name.IdiomXunXian);
                    }
                    if (UIModel.IsUIActive(Name.IdiomXiuLianExplain))
                    {
                        UISignalManager.CloseUISignal.Dispatch(Name.IdiomXiuLianExplain);
                    }
                    if (UIModel.IsUIActive(Name.IdiomXiuLianCloseTiShi))
                    {
                        UISignalManager.CloseUISignal.Dispatch(Name.IdiomXiuLianCloseTiShi);
                    }
                    if (UIModel.IsUIActive(Name.IdiomXiuLian))
                    {
                        // IdiomXiuLian is only reinitialised, not closed, so the player returns to
                        // it with fresh data.
                        SignalManager.ViewSignalManager.IdiomXiuLianInitPanel.Dispatch();
                    }
                    //填字弹出获得盒子
                    if (Model.IdiomActivity.IsHaveBox)
                    {
                        // The flag is cleared before the dispatch, so a listener that reopens this
                        // panel does not see the box flag still set.
                        Model.IdiomActivity.IsHaveBox = false;
                        SignalManager.ViewSignalManager.IdiomFillInTheBlankSuccessGetWordSignal.Dispatch();
                    }
                    else if (Model.IdiomActivity.IsGetWord)
                    {
                        LogManager.LogWarning("SHOWNATIVE");
                        Model.IdiomActivity.IsGetWord = false;
                        SignalManager.ViewSignalManager.IdiomFillInTheBlankSuccessShowNativeSignal.Dispatch();
                    }
                }
                },
            };

            // The table is assigned before the base call, so it is already in place when base
            // registration runs.
            base.OnRegister();
        }

        //视图移除时调用
        public override void OnRemove()
        {
            // Teardown runs in the reverse order of OnRegister: the base first, then the listener
            // and the table.
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }
}
