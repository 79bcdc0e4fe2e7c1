/*
 * Initialises the UI layer at startup. It records the context view as the UI root and registers
 * the top-level canvases of the UI canvas object by name. It stores the scene and battle canvases,
 * cameras and named overlay objects on UIModel, applies the screen device's camera rect and scale
 * matching, and starts loading the red envelope and top notice prefabs. Later code looks up
 * canvases by GameObject name in UIModel.Canvases, so this has to run first. DoTween is warmed up
 * after the canvases.
 */
using System;
using com.bribevex.Common;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.Context.Game.Scene;
using com.bribevex.SDK;
using strange.extensions.context.api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Resources = UnityEngine.Resources;

namespace com.bribevex.Context.UI
{
    /// <summary>
    ///     显示UI界面命令
    /// </summary>
    public class UIStartCommand : strange.extensions.command.impl.Command
    {
        #region inject

        /// <summary>
        /// 主的挂接对象
        /// </summary>
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        /// <summary>
        ///     界面层次模型
        /// </summary>
        [Inject]
        public UIModel UIModel { get; set; }

        #endregion

        #region executor

        /// <summary>
        ///     执行命令
        /// </summary>
        public override void Execute()
        {
            UIModel.RootTransform = ContextView.transform;
            // The canvas object is read from the UIModel singleton, so it must be assigned there
            // before this command runs.
            InitCanvas(Singleton<UIModel>.Instance.UICanvasGo);
            TweenBase.InitDoTween(); //预热doTween
        }

        /// <summary>
        ///     初始化Canvas
        /// </summary>
        /// <param name="uiCanvases">UI预制体</param>
        private void InitCanvas(GameObject uiCanvases)
        {
            // Any exception is logged and ends the remaining steps, while assignments already made
            // stay in place; for example, a missing UITop canvas stops everything after the camera
            // setup.
            try
            {
                if (null == uiCanvases)
                {
                    LogManager.LogError("UICanvasGo错误");
                    return;
                }

                // The search includes inactive canvases and the root's own Canvas if it has one;
                // the parent test below keeps direct children only.
                Canvas[] childrenCanvases = uiCanvases.GetComponentsInChildren<Canvas>(true);
        
                foreach (Canvas childCanvas in childrenCanvases)
                {
                    if(childCanvas.transform.parent != uiCanvases.transform)
                        continue;
                    // Canvases are keyed by GameObject name, so two direct children with the same
                    // name throw ArgumentException and end initialisation through the catch.
                    UIModel.Canvases.Add(childCanvas.name, childCanvas);
                }
        
                // Child names must equal the UIModel property names, since nameof supplies each
                // lookup string; the same holds for the cameras below.
                Canvas sceneCanvas = TransformHelper.GetComponentByName<Canvas>(uiCanvases.transform, nameof(UIModel.SceneCanvas));
                Canvas battleCanvas = TransformHelper.GetComponentByName<Canvas>(uiCanvases.transform, nameof(UIModel.BattleCanvas));
                UIModel.SceneCanvas = sceneCanvas;
                UIModel.BattleCanvas = battleCanvas;
                // Passing true lets the search find the background view even on inactive objects.
                UIModel.SceneBackgroundElementView = Singleton<UIModel>.Instance.SceneCanvas.GetComponentInChildren<SceneBackgroundElementView>(true);
                
                //获取场景摄像机
                ManagerMediator.SceneCamera.rect = ManagerMediator.ScreenDevice.CameraRect;
        
                //获取2D摄像机
                Camera scene2DCamera = TransformHelper.GetComponentByName<Camera>(uiCanvases.transform, nameof(UIModel.UI2DCamera));
                // The UI cameras take the same camera rect as the scene camera, so they all cover
                // the same screen area.
                scene2DCamera.rect = ManagerMediator.ScreenDevice.CameraRect;
                UIModel.UI2DCamera = scene2DCamera;

                //获取黑色高亮2D摄像机
                Camera scene2DBlackHighlightCamera = TransformHelper.GetComponentByName<Camera>(uiCanvases.transform, nameof(UIModel.UI2DHighlightCamera));
                scene2DBlackHighlightCamera.rect = ManagerMediator.ScreenDevice.CameraRect;
                UIModel.UI2DHighlightCamera = scene2DBlackHighlightCamera;

                //获取3D摄像机
                Camera scene3DCamera = TransformHelper.GetComponentByName<Camera>(uiCanvases.transform, nameof(UIModel.UI3DCamera));
                scene3DCamera.rect = ManagerMediator.ScreenDevice.CameraRect;
                UIModel.UI3DCamera = scene3DCamera;

                //隐藏3D摄像机
                scene3DCamera.gameObject.SetActiveSilent(false);

                // Every registered canvas that has a CanvasScaler gets the device's width/height
                // match, and canvases without one are skipped.
                foreach (Canvas cur in UIModel.Canvases.Values)
                {
                    CanvasScaler cs = cur.GetComponent<CanvasScaler>();
                    if (cs == null)
                    {
                        continue;
                    }

                    cs.matchWidthOrHeight = ManagerMediator.ScreenDevice.MatchWidthOrHeight;
                }

                #region 获取ui物体
                //获取加载界面ui遮罩
                UIModel.UIMask = UIModel.Canvases[SortingLayerType.UITop.ToString()]
                    .transform.GetComponentByName<Transform>("UIMask").gameObject;

                //获取uiBlock[Raycast]对象
                UIModel.UIBlockRaycast = UIModel.Canvases[SortingLayerType.UITop.ToString()]
                    .transform.GetComponentByName<Transform>("UIBlockRaycast").gameObject;

                //获取waitUI
                UIModel.WaitServerResponse = UIModel.Canvases[SortingLayerType.UITop.ToString()]
                    .transform.GetComponentByName<Transform>("WaitServerResponse").gameObject;

                //初始化ui2d预缓存资源对象挂接的transform
                UIModel.UIPrefabRoot = TransformHelper.GetComponentByName<Transform>(uiCanvases.transform, "UIPrefabRoot");

                //加载红包资源
                RInstancePrefabLoader.Load(PathUtils.IdiomRedEnvelopeElementViewResourcePath, true,
                    UIModel.Canvases[SortingLayerType.UITop.ToString()].transform, (ok, go) =>
                    {
                        // The loaded red envelope object is not kept; a successful load only
                        // triggers RedPckageInit on IdiomModel.
                        if (!ok)
                        {
                            return;
                        }
                    
                        Singleton<IdiomModel>.Instance.RedPckageInit();
                    });

                //获取广播栏
                UIModel.GuangBoColumn = UIModel.Canvases[SortingLayerType.UITop.ToString()]
                    .transform.GetComponentByName<Transform>(nameof(UIModel.GuangBoColumn)).gameObject;

                //加载跑马灯
                RInstancePrefabLoader.Load(PathUtils.TopNoticeResourcePath, true,
                    UIModel.Canvases[SortingLayerType.UITop.ToString()].transform, (ok, go) =>
                    {
                        if (ok)
                        {
                            // The loaded object is cast to GameObject, and the
                            // TopNoticeElementView returned by TouchAutoInjectUI is kept on
                            // UIModel; on failure TopNotice stays unset.
                            UIModel.TopNotice = ((GameObject)go).TouchAutoInjectUI<TopNoticeElementView>();
                        }
                    });
                #endregion
            }
            catch (Exception e)
            {
                LogManager.LogException(e);
            }
        }
        #endregion
    }
}
