/*
 * Closes one UI by name and repairs the UI lists. The scene loading screen is only hidden. For any
 * other UI, the active load state is removed and its view hidden. A popup is taken out of every
 * popup list and input returns to the new top UI. A full-screen UI leaves the full-screen list,
 * its popups are closed through CloseUISignal, and BackOpenFormerUIsSignal brings the UI now on
 * top back.
 */
using com.bribevex.Common;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 如果需要该界面的时候
    /// 执行这个方法
    /// 关闭界面出值排序
    /// </summary>
    public class CloseUIAndPromptCommand : UIBaseCommand
    {
        public CloseUIAndPromptCommand()
        {
        }

        [Inject]
        public UIDefine.Name UIName { set; get; }

        public override void Execute()
        {
            // The loading screen is handled through SceneLoadingUILoadState instead of the active
            // view lookup.
            if (UIName == UIDefine.Name.SceneLoading)
            {
                CloseSceneLoadingUI();
                return;
            }

            //Find index
            var uiLoadState = UIModel.GetActiveUILoadState(UIName);
            //Not open then return
            if (uiLoadState == null) return;

            // Removed before the type checks, so GetTopActiveUI below no longer returns the
            // closing UI.
            UIModel.ActiveUIViews.Remove(uiLoadState);
            if (null != uiLoadState.UIView) uiLoadState.UIView.Hide(true);

            #region 不是我们这么想的那样子 但反过来用可以节省一个字段 但逻辑就困难了
            // A popup is removed from the popup lists and input goes back to the screen now on top.
            if (uiLoadState.UIData.Type == UIDefine.OpenType.PopUp)
            {
                // Removes the name from every full-screen UI's popup list, not only the top one's.
                foreach (var popupNames in UIModel.PopupUINames.Values)
                    popupNames.Remove(UIName);
                var topActiveUIView = UIModel.GetTopActiveUI();
                if (topActiveUIView) topActiveUIView.IsBlocksRaycasts = true;
                return;
            }
            #endregion

            if (uiLoadState.UIData.Type == UIDefine.OpenType.FullScreen)
            {
                // Requires a popup list entry for this full-screen name, since the indexer in the
                // next loop throws otherwise.
                UIModel.FullScreenUINames.Remove(UIName);
                //关闭它的弹出层
                foreach (var uiName in UIModel.PopupUINames[UIName])
                    UISignalManager.CloseUISignal.Dispatch(uiName);
                // The popup entry is dropped only after close signals have been dispatched for its
                // popups. The back-open step then gets the invalid name, so it opens no fallback
                // when the list is empty.
                UIModel.PopupUINames.Remove(UIName);

                //每个UI不管是否是全屏界面都要打开全屏层里面最后一个界面 否则会出现关闭某个界面之后另外一个界面看不见了
                UISignalManager.BackOpenFormerUIsSignal.Dispatch(TypeUtils.GetEnumInvalid<UIDefine.Name>());
                return;
            }
        }

        private void CloseSceneLoadingUI()
        {
            if (UIModel.SceneLoadingUILoadState == null || null == UIModel.SceneLoadingUILoadState.UIView) return;
            UIModel.SceneLoadingUILoadState.UIView.Hide(true);
        }
    }
}
