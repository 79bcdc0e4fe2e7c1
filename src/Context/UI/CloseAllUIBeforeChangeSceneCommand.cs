/*
 * Hides every active UI before a scene change. It then empties the active view list and both name
 * lists, so nothing from the old scene can be reopened.
 */
namespace com.bribevex.Context.UI
{
    /// <summary>
    /// change scene时关闭所有界面
    /// </summary>
    public class CloseAllUIBeforeChangeSceneCommand : UIBaseCommand
    {
        public override void Execute()
        {
            //close all ui
            for (var i = UIModel.ActiveUIViews.Count - 1; i >= 0; i--)
            {
                // Null entries and states without a view are skipped here but still removed by the
                // Clear below.
                if (UIModel.ActiveUIViews[i] == null || null == UIModel.ActiveUIViews[i].UIView)
                    continue;

                UIModel.ActiveUIViews[i].UIView.Hide(true);
            }

            UIModel.ActiveUIViews.Clear();
            UIModel.FullScreenUINames.Clear();
            UIModel.PopupUINames.Clear();
        }
    }
}
