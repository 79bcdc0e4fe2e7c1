/*
 * Goes back to HallMain: in the hall scene it opens that UI directly, and in any other scene it
 * requests a change to the hall scene that carries HallMain as the UI to open.
 */
using com.bribevex.Common;
using com.bribevex.Context.Game.Scene;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 返回到主界面
    /// </summary>
    public class ReturnToMainUICommand : UIBaseCommand
    {
        #region executor

        /// <summary>
        ///     执行命令
        /// </summary>
        public override void Execute()
        {
            if (Singleton<SceneModel>.Instance.CurrentSceneId == SceneId.Hall)
            {
                UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam{ UIName = UIDefine.Name.HallMain });
            }
            else
            {
                // Here the UI name travels on the scene change request rather than through a
                // separate open request.
                Singleton<SceneSignalManager>.Instance.CommandSignalManager.ChangeSceneSignal.Dispatch(new ChangeSceneCommand.CommandParam{ SceneId = SceneId.Hall, IsReturnToOldScene = true, UIName = UIDefine.Name.HallMain});
            }
        }

        #endregion
    }
}
