/*
 * Opens a UI by name along one of three paths and keeps UIModel's lists in step. The scene loading
 * UI is cached in SceneLoadingUILoadState and reused. Any name not in FullScreenUINames goes
 * through ShowNewUI, and a name already there goes through ShowOpenedUI, which rewinds back to it.
 * Shared state is ActiveUIViews (ordered, last treated as top), FullScreenUINames (full-screen
 * opens, oldest first) and PopupUINames (pop-ups recorded per full-screen name). New views load
 * through a coroutine on CreateUIView, and each successful path ends with Show and then
 * FinishCallback.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 打开界面
    /// </summary>
    public class OpenUICommand : UIBaseCommand
    {
        #region inject
        /// <summary>
        /// 传递参数
        /// </summary>
        [Inject]
        public CommandParam Param { get; set; }
        #endregion

        #region 方法

        /// <summary>
        /// 执行命令
        /// </summary>
        public override void Execute()
        {
            // The scene loading UI is checked first and never enters ActiveUIViews or the
            // full-screen list, so opening it leaves the rest of the stack untouched.
            if (Param.UIName == UIDefine.Name.SceneLoading)
            {
                ShowSceneLoadingUI();
                return;
            }
            // Names not yet in the full-screen list include first-time full-screen UIs, which
            // ShowNewUI then adds to that list.
            if (!UIModel.FullScreenUINames.Contains(Param.UIName))
            {
                ShowNewUI();
            }
            else
            {
                ShowOpenedUI();
            }
        }

        /// <summary>
        /// 显示场景加载界面
        /// </summary>
        private void ShowSceneLoadingUI()
        {
            // Once created, the cached load state is reused on every later open and its view is
            // only shown again; a cached state with a null view logs and stops without retrying
            // the load.
            if (null!=UIModel.SceneLoadingUILoadState)
            {
                UIView uiView = UIModel.SceneLoadingUILoadState.UIView;
                if (null == uiView)
                {
                    LogManager.LogError("Can not instantiate ui ", Param.UIName);
                    return;
                }

                uiView.Show(true, Param.ShowParams, false);
                if (null != Param.FinishCallback)
                {
                    Param.FinishCallback(UIModel.SceneLoadingUILoadState);
                }
                return;
            }
            ContextEntranceUtils.StaticStartCoroutine(UIModel.CreateUIView(Param.UIName, (uiLoadState) =>
            {
                // The state is cached before the null check, so a load that produced no view is
                // cached too and takes the error branch above on later opens.
                UIModel.SceneLoadingUILoadState = uiLoadState;
                UIView uiView = uiLoadState.UIView;
                if (null == uiView)
                {
                    LogManager.LogError("Can not instantiate ui ", Param.UIName);
                    return;
                }

                uiView.Show(true, Param.ShowParams, false);
                if (null != Param.FinishCallback)
                {
                    Param.FinishCallback(uiLoadState);
                }
            }));
        }
        
        /// <summary>
        /// 查找UILoadState并显示
        /// </summary>
        private void ShowNewUI()
        {
            // An already active UI is moved to the end of ActiveUIViews, where it counts as top;
            // the move happens even when its view is still loading and is then not shown.
            UILoadState uiLoadState = UIModel.GetActiveUILoadState(Param.UIName);
            if (null != uiLoadState)
            {
                //调整ui到最后
                UIModel.ActiveUIViews.Remove(uiLoadState);
                UIModel.ActiveUIViews.Add(uiLoadState);

                if (null == uiLoadState.UIView)
                {
                    LogManager.LogError(Param.UIName, "还没有加载完");
                    return;
                }

                uiLoadState.UIView.Show(true, Param.ShowParams, false);
                if (null != Param.FinishCallback)
                {
                    Param.FinishCallback(uiLoadState);
                }
            }
            else
            {
                // The wait flag is raised before the async load starts and is cleared here only in
                // the failure branch of the callback.
                if (UIDefine.OpenType.PassiveWaiting == UIModel.GetUIType(Param.UIName))
                {
                    Singleton<UIModel>.Instance.IsShowWaitServerResponse = true;
                }
                ContextEntranceUtils.StaticStartCoroutine(UIModel.CreateUIView(Param.UIName, (uiLoadState1) =>
                {
                    UIView uiView = uiLoadState1.UIView;
                    if (null == uiView)
                    {
                        Singleton<UIModel>.Instance.OpenUIStartTime = -1;
                        Singleton<UIModel>.Instance.IsShowWaitServerResponse = false;

                        LogManager.LogError("Can not instantiate ui ", Param.UIName);
                        return;
                    }

                    switch (UIModel.GetUIType(Param.UIName))
                    {
                        case UIDefine.OpenType.PopUp://PopUp类型的界面串行打开操作
                            // topUi is read inside the callback before the new state is added, so
                            // it is the UI under the pop-up; turning off its raycasts leaves input
                            // to the new pop-up.
                            UIView topUi = UIModel.GetTopActiveUI();//获取当前打开的最顶层的ui
                            if (null != topUi)
                            {
                                topUi.IsBlocksRaycasts = false;
                            }
                            if (UIModel.FullScreenUINames.Count > 0)
                            {
                                // The pop-up is recorded under the most recent full-screen name,
                                // whose list is created when that full-screen UI opens; with no
                                // full-screen UI yet, nothing is recorded.
                                UIModel.PopupUINames[UIModel.FullScreenUINames[UIModel.FullScreenUINames.Count - 1]].Add(uiView.UIName);
                            }
                            break;
                        case UIDefine.OpenType.FullScreen://点击的界面是全屏的时候，关闭原来显示的界面
                            // Opening a full-screen UI hides every active view and empties
                            // ActiveUIViews, so afterwards the new view is the only active one.
                            foreach (UILoadState each in UIModel.ActiveUIViews)
                            {
                                if (each == null||null == each.UIView)
                                {
                                    continue;
                                }
                                each.UIView.Hide(true, null);
                            }
                            UIModel.ActiveUIViews.Clear();
                            UIModel.FullScreenUINames.Add(uiView.UIName);

                            //初始化弹出集合
                            if (UIModel.PopupUINames.ContainsKey(uiView.UIName))
                            {
                                // Removing and then adding leaves an empty pop-up list for this
                                // name, dropping pop-ups recorded from an earlier time it was
                                // open.
                                UIModel.PopupUINames.Remove(uiView.UIName);
                            }
                            if (!UIModel.PopupUINames.ContainsKey(uiView.UIName))
                            {
                                UIModel.PopupUINames.Add(uiView.UIName, new List<UIDefine.Name>());   
                            }
                            break;
                    }

                    UIModel.ActiveUIViews.Add(uiLoadState1);

                    uiView.Show(true, Param.ShowParams, false);
                    if (null != Param.FinishCallback)
                    {
                        Param.FinishCallback(uiLoadState1);
                    }
                }));
            }
        }

        /// <summary>
        /// 是否打开的界面
        /// </summary>
        private void ShowOpenedUI()
        {
            // Found active means the target full-screen UI is still present under pop-ups. Every
            // PopUp-type state is hidden and removed, scanning backwards so RemoveAt doesn't shift
            // entries not yet visited, while other entries stay.
            UILoadState uiLoadState = UIModel.GetActiveUILoadState(Param.UIName);
            if (null!=uiLoadState)
            {
                //打开全屏1，打开PopUp2，打开全屏3，打开PopUp1，由于2,3不用刷新ui则直接back需要按原来打开的3次，实际上在点击后将ui显示改为了3次，为了使显示与操作保持一致需要关闭3界面才能显示2界面
                for (int i = UIModel.ActiveUIViews.Count - 1; i >= 0; i--)
                {
                    if (UIModel.ActiveUIViews[i]==null||null == UIModel.ActiveUIViews[i].UIView||UIModel.GetUIType(UIModel.ActiveUIViews[i].UIView.UIName)!=UIDefine.OpenType.PopUp)
                    {
                        continue;
                    }
                    UIModel.ActiveUIViews[i].UIView.Hide(true, null);
                    UIModel.ActiveUIViews.RemoveAt(i);
                }

                // The existing view is shown again with the new ShowParams instead of being
                // reloaded.
                uiLoadState.UIView.Show(true, Param.ShowParams, false);

                if (null != Param.FinishCallback)
                {
                    Param.FinishCallback(uiLoadState);
                }

                return;
            }

            // Otherwise the target lies beneath later full-screen UIs, so every active view is
            // hidden and the list is cleared before rewinding.
            for (int i = UIModel.ActiveUIViews.Count-1; i >=0; i--)
            {
                if (null == UIModel.ActiveUIViews[i].UIView)
                {
                    continue;
                }
                UIModel.ActiveUIViews[i].UIView.Hide(true, null);
            }
            UIModel.ActiveUIViews.Clear();

            // Names are taken off the end down to the target, and each removed name's pop-up list
            // is dropped; the target stays. Example: for the list [A, B, C], opening A removes C,
            // then B, stops at A and leaves [A], with A's own pop-up list kept.
            for (int i = UIModel.FullScreenUINames.Count-1; i >=0 ; i--)
            {
                if (Param.UIName == UIModel.FullScreenUINames[i])
                {
                    break;
                }

                UIModel.PopupUINames.Remove(UIModel.FullScreenUINames[i]);
                UIModel.FullScreenUINames.RemoveAt(i);
            }

            UIView topUI = UIModel.GetTopActiveUI();
            // If UIModel still reports this name as the top UI, no second copy is loaded.
            if (null != topUI && topUI.UIData.Id == Param.UIName)
            {
                LogManager.LogError("重新打开相同界面", Param.UIName);
                return;
            }

            // The reloaded view is not added to FullScreenUINames again, because its name was kept
            // during the rewind.
            ContextEntranceUtils.StaticStartCoroutine(UIModel.CreateUIView(Param.UIName, (uiLoadState1) =>
            {
                UIView uiView = uiLoadState1.UIView;
                if (null == uiView)
                {
                    LogManager.LogError("Can not instantiate ui ", Param.UIName);
                    return;
                }
                switch (UIModel.GetUIType(Param.UIName))
                {
                    case UIDefine.OpenType.PopUp://PopUp类型的界面串行打开操作
                        // topUI was captured before the load started, so it is whatever UI was on
                        // top at that moment.
                        if (null != topUI)
                        {
                            topUI.IsBlocksRaycasts = false;
                        }

                        break;
                    case UIDefine.OpenType.FullScreen:

                        break;
                }    
                UIModel.ActiveUIViews.Add(uiLoadState1);

                uiView.Show(true, Param.ShowParams, false);
                if (null != Param.FinishCallback)
                {
                    Param.FinishCallback(uiLoadState1);
                }
            }));
        }

        #endregion

        #region 参数类

        /// <summary>
        ///     传递参数类
        /// </summary>
        public class CommandParam
        {
            /// <summary>
            ///     要打开的UI名字
            /// </summary>
            public UIDefine.Name UIName { get; set; }

            /// <summary>
            ///     UI展示的参数
            /// </summary>
            public object[] ShowParams { get; set; }

            /// <summary>
            ///     加载完成后执行的函数
            /// </summary>
            public Action<UILoadState> FinishCallback { get; set; }
        }
        #endregion
    }
}
