/*
 * Opens or closes the scene loading view according to the injected IsShow flag, using open and
 * close signals from the UI signal manager. A close can be delayed through a named task queue, and
 * a later show cancels that queue.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Scene
{
    /// <summary>
    /// 显示或隐藏场景Loading时的处理
    /// </summary>
    public class ShowOrHideSceneLoadingCommand : SceneBaseCommand
    {
        public ShowOrHideSceneLoadingCommand()
        {
        }

        [Inject]
        public bool IsShow { get; set; }

        public override void Execute()
        {
            if (IsShow)
            {
                // Stops a pending delayed close so it cannot shut the loading view that is being
                // opened now.
                ManagerMediator.TaskQueueManager.StopGroup("LoadingView");

                // On the first entry into a scene, the loading view is not opened here.
                if (!Singleton<SceneModel>.Instance.IsFirstEnterScene)
                {
                    Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.SceneLoading});
                }

                // 恢复下次初始化滚动视图
                Model.NextIsNotResetScrollValue = false;
            }
            else
            {
                // A zero delay closes the view at once; any other delay runs through the task
                // queue below.
                if (MathUtils.IsEqual(Model.NextLoadingCloseDelayTime, 0f))
                {
                    Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.SceneLoading);
                }
                else
                {
                    // The queue has one empty step that lasts the delay, and then closes the view.
                    // It resets the delay to 0, so the next hide closes at once unless a delay is
                    // set again.
                    ManagerMediator.TaskQueueManager.Create("LoadingView")
                        .AddTaskQueue(() => { }, Model.NextLoadingCloseDelayTime)
                        .Start(() =>
                            {
                                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.SceneLoading);
                                Model.NextLoadingCloseDelayTime = 0;
                            }
                        );
                }
            }
        }
    }
}
