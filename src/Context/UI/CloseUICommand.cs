/*
 * Closes one UI by name and updates the UI name lists; the scene loading screen is only hidden.
 * For any other active UI, its load state is removed and its view hidden. A popup is taken out of
 * the last full-screen UI's popup list, and the new top UI gets raycasts back. A full-screen UI
 * loses its name and popup list, and BackOpenFormerUIsSignal reopens the UI now on top.
 */
using com.bribevex.Common;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 如果需要该界面的时候
    /// 执行这个方法
    /// 关闭界面出值排序
    /// </summary>
    public class CloseUICommand : UIBaseCommand
    {
        public CloseUICommand()
        {
        }

        [Inject]
        public UIDefine.Name UIName { set; get; }

        public override void Execute()
        {
            if (UIName == UIDefine.Name.SceneLoading)
            {
                CloseSceneLoadingUI();
                return;
            }

            //Find index
            var uiLoadState = UIModel.GetActiveUILoadState(UIName);
            //Not open then return
            if (uiLoadState == null) return;

            // Nothing happens for a name that is not active. Otherwise, removal comes before the
            // top-UI lookup below, so the closing UI is not returned.
            UIModel.ActiveUIViews.Remove(uiLoadState);
            if (null != uiLoadState.UIView) uiLoadState.UIView.Hide(true);

            #region 不是我们这么想的那样子 但反过来用可以节省一个字段 但逻辑就困难了
            switch (uiLoadState.UIData.Type)
            {
                case UIDefine.OpenType.PopUp:
                    {
                        //Set input receive
                        var topActiveUIView = UIModel.GetTopActiveUI();
                        // Turns input back on for the new top UI, undoing the raycast blocking
                        // switched off when a popup is shown in BackOpenFormerUIsCommand.
                        if (topActiveUIView) topActiveUIView.IsBlocksRaycasts = true;
                        // Remove this view from list
                        if (UIModel.FullScreenUINames.Count > 0)
                        {
                            // Only the last full-screen UI's popup list is updated. The count
                            // check avoids indexing an empty list, and that name's entry must
                            // exist or the indexer throws.
                            UIModel.PopupUINames[UIModel.FullScreenUINames[UIModel.FullScreenUINames.Count - 1]]
                                .Remove(UIName);
                        }
                    }
                    break;
                case UIDefine.OpenType.FullScreen:
                    {
                        // remove from list
                        UIModel.FullScreenUINames.Remove(UIName);
                        // Its popup names are dropped without any close signal, so the back-open
                        // step does not reopen them. The invalid name passed next means no
                        // fallback UI is opened.
                        UIModel.PopupUINames.Remove(UIName);

                        //每个UI不管是否是全屏界面都要打开全屏层里面最后一个界面 否则会出现关闭某个界面之后另外一个界面看不见了
                        UISignalManager.BackOpenFormerUIsSignal
                            .Dispatch(TypeUtils.GetEnumInvalid<UIDefine.Name>());
                    }
                    break;
            }
            #endregion
        }

        private void CloseSceneLoadingUI()
        {
            // Hides the loading view without touching ActiveUIViews or the name lists. Does
            // nothing if the loading screen was never loaded.
            if (UIModel.SceneLoadingUILoadState == null || null == UIModel.SceneLoadingUILoadState.UIView) return;
            UIModel.SceneLoadingUILoadState.UIView.Hide(true);
        }
    }
}
