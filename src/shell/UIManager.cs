/*
 * Singleton that registers the top-level canvases of the shell UI by name, fits the scene camera,
 * the UI camera and the canvas scalers to the screen, and keeps the loading and message-box views.
 * Init must run after ShellUnitySDKManager has loaded its ScreenDevice, because the viewport rect
 * and the match value come from there. Canvases are later looked up through GetCanvas by
 * SortingLayerType.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Constant;
using com.bribevex.SDK;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.shell
{
    /// <summary>
    /// UI管理器，主要管理Canvas和shell阶段的自由的和半自由的界面
    /// </summary>
    public class UIManager : Singleton<UIManager>
    {
        public Camera UICamera { get; set; }

        public ShellLoadingUIView ShellLoadingUiView;
        public ShellMessageBoxUIView ShellMessageBoxUiView;

        public readonly Dictionary<string, Canvas> Canvases = new Dictionary<string, Canvas>();

        public void Init(GameObject uiCanvasGo, ShellLoadingUIView shellLoadingUiView, ShellMessageBoxUIView shellMessageBoxView)
        {
            LogManager.Log("UI Start Command");

            InitCanvas(uiCanvasGo);

            ShellLoadingUiView = shellLoadingUiView;
            ShellMessageBoxUiView = shellMessageBoxView;
        }

        /// <summary>
        /// Get CanvasTransform by SortingLayer
        /// </summary>
        /// <param name="sortingLayerType"></param>
        /// <returns></returns>
        public Canvas GetCanvas(SortingLayerType sortingLayerType)
        {
            // An undefined enum value returns null without logging, unlike a missing canvas.
            if (!sortingLayerType.IsEnumDefined())
            {
                return null;
            }

            // Canvases are keyed by GameObject name, so a canvas is found only if it is named
            // exactly like the SortingLayerType member.
            string name = sortingLayerType.ToString();

            if (!Canvases.ContainsKey(name))
            {
                LogManager.LogError("Can't find canvas of ", name);
                return null;
            }
            return Canvases[name];
        }

        private void InitCanvas(GameObject uiCanvases)
        {
            try
            {
                if (null == uiCanvases)
                {
                    LogManager.LogError("UICanvasGo错误");
                    return;
                }

                // The search includes inactive canvases, but the loop keeps only direct children
                // of the root, so nested canvases are never registered.
                var canvases = uiCanvases.GetComponentsInChildren<Canvas>(true);

                foreach (var canvas in canvases)
                {
                    if (canvas.transform.parent != uiCanvases.transform)
                    {
                        continue;
                    }

                    // A second canvas with the same name makes Add throw; the catch below logs it,
                    // and the camera and scaler setup that follows is skipped.
                    Canvases.Add(canvas.name, canvas);
                }

                //适配Camera
                UnitySingletonPersistent<ShellUnitySDKManager>.Instance.SceneCamera.rect = UnitySingletonPersistent<ShellUnitySDKManager>.Instance.ScreenDevice.CameraRect;
                //适配UI
                UICamera = uiCanvases.transform.GetComponentByName<Camera>("UI2DCamera");
                // The UI camera, found by the name UI2DCamera, gets the same viewport rect as the
                // scene camera.
                UICamera.rect = UnitySingletonPersistent<ShellUnitySDKManager>.Instance.ScreenDevice.CameraRect;
                foreach (var item in Canvases.Values)
                {
                    var scaler = item.GetComponent<CanvasScaler>();
                    if (scaler == null)
                    {
                        continue;
                    }
                    // Every registered canvas that has a CanvasScaler takes the screen's
                    // width/height match value.
                    scaler.matchWidthOrHeight = UnitySingletonPersistent<ShellUnitySDKManager>.Instance.ScreenDevice.MatchWidthOrHeight;
                }
            }
            catch (System.Exception e)
            {
                LogManager.LogException(e);
            }
        }
    }
}
