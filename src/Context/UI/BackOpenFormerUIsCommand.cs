/*
 * Reopens earlier UI after a full-screen close. It walks the full-screen name list from the top
 * down and drops each entry that cannot be reopened or fails to show. The first usable entry is
 * reopened with its still-openable popups, and popups that fail are pruned. If no full-screen
 * names remain, it opens the injected fallback UI, provided that name is a defined enum value.
 * Showing is asynchronous: ShowUI starts a coroutine and returns true before the view exists.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 返回打开以前的UI
    /// </summary>
    public class BackOpenFormerUIsCommand : UIBaseCommand
    {
        public BackOpenFormerUIsCommand()
        {
        }

        [Inject]
        public UIDefine.Name EmptyUIName { set; get; }

        public override void Execute()
        {
            //倒序遍历
            for (var i = UIModel.FullScreenUINames.Count - 1; i >= 0; i--)
            {
                //不能反回打开
                if (!UIView.CanBackOpenTo(UIModel.FullScreenUINames[i])
                    //被释放了
                    || !ShowUI(UIModel.FullScreenUINames[i])
                   )
                {
                    // Removing index i while counting down keeps the unvisited indices valid. For
                    // example, with 3 names, removing index 2 leaves 0 and 1 where they were.
                    UIModel.PopupUINames.Remove(UIModel.FullScreenUINames[i]);
                    UIModel.FullScreenUINames.RemoveAt(i);
                }
                else
                {
                    //重新打开对应的弹出界面
                    var invalidList = new List<UIDefine.Name>();
                    // Requires every remaining full-screen name to have a popup list entry, or the
                    // indexer throws.
                    for (var j = 0; j < UIModel.PopupUINames[UIModel.FullScreenUINames[i]].Count; j++)
                    {
                        if (UIView.CanBackOpenTo(UIModel.PopupUINames[UIModel.FullScreenUINames[i]][j]) &&
                            ShowUI(UIModel.PopupUINames[UIModel.FullScreenUINames[i]][j]))
                            continue;

                        invalidList.Add(UIModel.PopupUINames[UIModel.FullScreenUINames[i]][j]);
                    }

                    // Failed popups are gathered first and removed after the loop, since removing
                    // during the index walk would skip the next entry.
                    for (var j = 0; j < invalidList.Count; j++)
                        UIModel.PopupUINames[UIModel.FullScreenUINames[i]].Remove(invalidList[j]);

                    // Only the topmost usable full-screen UI is reopened, and lower entries stay
                    // in the list unchanged.
                    break;
                }
            }

            if (UIModel.FullScreenUINames.Count <= 0)
            {
                // Close commands pass the invalid enum value, which fails this check, so no
                // fallback UI opens for them.
                if (TypeUtils.IsEnumDefined(EmptyUIName))
                {
                    UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = EmptyUIName });
                }
            }
        }

        #region private methods...
        private bool ShowUI(UIDefine.Name uiName)
        {
            var uiView = UIModel.GetActiveUI(uiName);
            if (null != uiView)
            {
                // An already active UI returns false, so the caller prunes its name. The error log
                // is skipped for the name with value 0.
                if ((int)uiName != 0) LogManager.LogError("返回打开一个已经打开的界面了", uiName);
                return false;
            }

            // Returns true as soon as the coroutine starts. A later instantiation failure is only
            // logged and leaves the name in the lists.
            ContextEntranceUtils.StaticStartCoroutine(UIModel.CreateUIView(uiName, uiLoadState =>
            {
                var newUIView = uiLoadState.UIView;
                if (null == newUIView)
                {
                    LogManager.LogError("Can not instantiate ui ", uiName);
                    return;
                }

                switch (UIModel.GetUIType(uiName))
                {
                    case UIDefine.OpenType.PopUp:
                        {
                            // Read before the new view is added, so raycast blocking is turned off
                            // on the UI that was on top below the popup.
                            var prevActiveUIView = UIModel.GetTopActiveUI();
                            if (prevActiveUIView) prevActiveUIView.IsBlocksRaycasts = false;
                        }
                        break;
                    case UIDefine.OpenType.FullScreen:
                        break;
                }

                // Added to the active list before Show, so later GetTopActiveUI calls see the new
                // view.
                UIModel.ActiveUIViews.Add(uiLoadState);
                newUIView.Show();
            }));
            return true;
        }
        #endregion
    }
}
