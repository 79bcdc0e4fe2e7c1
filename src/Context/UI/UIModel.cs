/*
 * Holds the shared UI state behind a singleton: canvases, cameras, the list of open views and a
 * cache of closed views waiting to be destroyed. CreateUIView is a coroutine that either reuses a
 * cached view or clones the canvas for the view's sorting layer, loads the prefab into that clone,
 * attaches the view component and passes the resulting UILoadState to a callback. Tick forwards
 * frame time to the scene-loading view and to each active view, then runs TickCached, which
 * disposes cache entries that have expired or were marked for removal. Per-name 3D actor cameras
 * and kept show parameters are created on first request and stay in dictionaries until removed.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using Wintellect.PowerCollections;

#endregion

namespace com.bribevex.Context.UI
{
    public partial class UIModel : Singleton<UIModel>
    {
#region 属性

        public const float UI3DActorCameraDistance = 20.0f;
        public const float ShowWaitTime            = 0.1f;
        /// <summary>
        /// Compared against the server time by IsShowWait; -1 means no open is in progress.
        /// </summary>
        public long        OpenUIStartTime;

        public bool IsShowWait
        {
            get
            {
                // With no open in progress, the wait indicator is never due.
                if (OpenUIStartTime == -1)
                {
                    return false;
                }

                // Elapsed is ServerTime minus OpenUIStartTime, checked against 100: a start of
                // 5000 and a server time of 5150 gives 150, so the flag is true. The difference is
                // also logged at error level on every read.
                var flag = ManagerMediator.SystemTimeManager.ServerTime - OpenUIStartTime >= 100.0f;

                LogManager.LogError(ManagerMediator.SystemTimeManager.ServerTime - OpenUIStartTime);

                return flag;
            }
        }

        public UILoadState     SceneLoadingUILoadState { get; set; }
        public GameObject      UICanvasGo              { get; set; }
        public Camera          UI2DCamera              { get; set; }
        public Camera          UI2DHighlightCamera     { get; set; }
        public Camera          UI3DCamera              { get; set; }
        public Canvas          SceneCanvas             { get; set; }
        public Canvas          BattleCanvas            { get; set; }
        /// <summary>
        /// These three objects can be assigned from outside but are read only through the bool
        /// properties below, which treat an unassigned object as hidden.
        /// </summary>
        public GameObject      UIMask                  { private get; set; }
        public GameObject      UIBlockRaycast          { private get; set; }
        public GameObject      WaitServerResponse      { private get; set; }

        public GameObject GuangBoColumn
        {
            get;
            set;
        }

        public SceneBackgroundElementView SceneBackgroundElementView
        {
            get;
            set;
        }

        public TopNoticeElementView TopNotice
        {
            get;
            set;
        }

        public Transform UIPrefabRoot { get; set; }

        public bool IsUIMaskShow
        {
            get
            {
                // activeInHierarchy also reports false when the mask is enabled but a parent is
                // inactive.
                return null != UIMask && UIMask.activeInHierarchy;
            }
            set
            {
                // Setting the flag before the mask is assigned does nothing, and the value is not
                // remembered.
                if (null == UIMask)
                {
                    return;
                }

                GameObjectHelper.SetActiveSilent(UIMask, value);
            }
        }

        public bool UIBlockRaycastShow
        {
            get
            {
                return null != UIBlockRaycast && UIBlockRaycast.activeInHierarchy;
            }
            set
            {
                if (null == UIBlockRaycast)
                {
                    return;
                }

                GameObjectHelper.SetActiveSilent(UIBlockRaycast, value);
            }
        }

        public bool IsShowWaitServerResponse
        {
            get
            {
                return null != WaitServerResponse && WaitServerResponse.activeInHierarchy;
            }
            set
            {
                if (null == WaitServerResponse)
                {
                    return;
                }

                GameObjectHelper.SetActiveSilent(WaitServerResponse, value);
            }
        }

#endregion

#region 方法

        /// <summary>
        /// Disposes the load state of each cached view and the scene-loading state, then empties
        /// the view lists. Views in ActiveUIViews are only dropped from the list, not disposed.
        /// UI3DActorCameras, _stateKeepParams and the pending-destroy set are left unchanged.
        /// </summary>
        public void Clear()
        {
            foreach (var cachedUIView in CachedUIViewDict.Values)
            {
                if (cachedUIView.UILoadState == null)
                {
                    continue;
                }

                cachedUIView.UILoadState.DoDispose();
            }

            if (SceneLoadingUILoadState != null)
            {
                SceneLoadingUILoadState.DoDispose();
            }

            SceneLoadingUILoadState = null;

            CachedUIViewDict.Clear();
            ActiveUIViews.Clear();
            PopupUINames.Clear();
            FullScreenUINames.Clear();
        }

        public Canvas GetCanvas(SortingLayerType sortingLayerType)
        {
            // An enum value with no defined member returns null without logging.
            if (!TypeUtils.IsEnumDefined(sortingLayerType))
            {
                return null;
            }

            // Canvases is keyed by the enum member's name, so the dictionary must be filled with
            // those exact names.
            var value = sortingLayerType.ToString();

            if (!Canvases.ContainsKey(value))
            {
                LogManager.LogError("Can't find canvas of ", value);
                return null;
            }

            return Canvases[value];
        }

        public bool IsUIActive(UIDefine.Name id)
        {
            return null != GetActiveUI(id);
        }

        public UILoadState GetActiveUILoadState(UIDefine.Name id)
        {
            // Find returns the first match or null, so if a name appears twice, the earlier entry
            // wins.
            return ActiveUIViews.Find(tempUILoadState => tempUILoadState.UIName == id);
        }

        public UIView GetActiveUI(UIDefine.Name id)
        {
            var uiLoadState = GetActiveUILoadState(id);
            return uiLoadState != null ? uiLoadState.UIView : null;
        }

        /// <summary>
        /// The loop breaks on its first pass, so the result is the last entry of ActiveUIViews, or
        /// null when the list is empty. The end of the list is treated as the topmost view.
        /// </summary>
        public UIView GetTopActiveUI()
        {
            UILoadState uiLoadState = null;
            for (var i = ActiveUIViews.Count - 1; i >= 0; i--)
            {
                uiLoadState = ActiveUIViews[i];
                break;
            }

            return uiLoadState != null ? uiLoadState.UIView : null;
        }

        public UIDefine.OpenType GetUIType(UIDefine.Name id)
        {
            var uiDate = ManagerMediator.ConfigManager.UIConfig.Find(id);
            // A name missing from the UI config is treated as full-screen.
            return null != uiDate ? uiDate.Type : UIDefine.OpenType.FullScreen;
        }

        /// <summary>
        /// The scene-loading view is ticked before the active views, in list order. Tick handlers
        /// must not add to or remove from ActiveUIViews, because the list enumerator throws when
        /// its list changes during a foreach.
        /// </summary>
        public void Tick(float deltaTimeInSecond)
        {
            if (SceneLoadingUILoadState != null && null != SceneLoadingUILoadState.UIView)
            {
                SceneLoadingUILoadState.UIView.OnTickSignal.Dispatch(deltaTimeInSecond);
            }

            foreach (var uiLoadState in ActiveUIViews)
            {
                if (uiLoadState == null || null == uiLoadState.UIView)
                {
                    continue;
                }

                uiLoadState.UIView.OnTickSignal.Dispatch(deltaTimeInSecond);
            }

            TickCached();
        }

        /// <summary>
        /// On every failure path the coroutine ends without calling action, so callers get no
        /// callback at all. The caller must run it as a coroutine because it yields while the
        /// prefab loads.
        /// </summary>
        public IEnumerator CreateUIView(UIDefine.Name uiName, Action<UILoadState> action)
        {
            LogManager.Instance.StartWatch(LogManager.StopWatchType.UI);
            LogManager.Instance.ResetWatch(LogManager.StopWatchType.Monitoring);

            CachedUIView cachedUIView;
            // A cached view is taken out of the cache and handed back as it is, with no reload and
            // no re-layout.
            if (CachedUIViewDict.TryGetValue(uiName, out cachedUIView))
            {
                CachedUIViewDict.Remove(uiName);

                action(cachedUIView.UILoadState);
                yield break;
            }

            var uiData = ManagerMediator.DataManager.ConfigManager.UIConfig.Find(uiName);
            if (uiData == null)
            {
                LogManager.LogError("没有配置", uiName);
                yield break;
            }

            // The pair supplies the view's component type (Key) and a GameObject whose transform
            // parents the canvas copy (Value).
            KeyValuePair<Type, GameObject> keyValuePair;
            if (!UIDefine.NameDefineDict.TryGetValue(uiName, out keyValuePair))
            {
                LogManager.LogError(uiName, "没有定义类型");
                yield break;
            }

            var canvas = GetCanvas(uiData.SortingLayerType);
            if (null == canvas)
            {
                LogManager.LogError("找不到UI对应的Canvas");
                yield break;
            }

            // Each view gets its own copy of the layer's canvas, so its sorting settings apply to
            // that view alone.
            var canvasGo = GameObjectHelper.Instantiate(canvas.gameObject, keyValuePair.Value.transform);
            if (null == canvasGo)
            {
                LogManager.LogError(uiName, "无法得到Canvas");
                yield break;
            }

#region 卸载Canvas的子物体

            // Children are collected first because destroying them while enumerating the transform
            // would change what is being enumerated.
            var childTransforms = new List<Transform>();
            foreach (Transform childTransform in canvasGo.transform)
            {
                childTransforms.Add(childTransform);
            }

            for (var i = 0; i < childTransforms.Count; i++)
            {
                var childTransform = childTransforms[i];
                GameObjectHelper.DestroyImmediate(childTransform.gameObject);
            }

#endregion

            var uiInstanceLoader = RInstancePrefabLoader.Load(uiData.PrefabPath, false, canvasGo.transform);
            if (uiInstanceLoader == null)
            {
                LogManager.LogError("Can not load ui ", uiName, " of ", uiData.PrefabPath);
                yield break;
            }

            var newUILoadState = new UILoadState
            {
                UIName           = uiName,
                UIData           = uiData,
                UIResourceLoader = uiInstanceLoader
            };

            // The load state already holds the loader before the wait, but if loading fails it is
            // discarded without being returned.
            yield return uiInstanceLoader.WaitForCompleteAsync();
            if (!uiInstanceLoader.IsSuccess)
            {
                LogManager.LogError("无法加载预设", uiData.PrefabPath);
                yield break;
            }

#region 初始化UI

            // Kept inactive so the view does not show before the caller is ready to display it.
            uiInstanceLoader.InstanceAsset.SetActive(false);

            // The prefab takes the canvas copy's layer so that the same camera renders it.
            GameObjectHelper.SetLayer(uiInstanceLoader.InstanceAsset, canvasGo.layer);

            // AddComponent returns a Component; the cast yields null when the configured type is
            // not a UIView.
            var uiView = uiInstanceLoader.InstanceAsset.AddComponent(keyValuePair.Key) as UIView;
            if (null == uiView)
            {
                LogManager.LogError("Can not get uiView of ui ", uiName, " of ", uiData.PrefabPath);
                yield break;
            }

            // The view and its load state reference each other, so either can be reached from the
            // other.
            newUILoadState.UIView              = uiView;
            uiView.UILoadState                 = newUILoadState;
            uiView.UIData                      = uiData;
            uiView.SortingLayerType            = uiData.SortingLayerType;
            uiView.UIName                      = uiName;
            uiView.Canvas                      = canvasGo.GetComponent<Canvas>();
            var tempQuitTransform = uiView.RectTransform.transform.Find("Quit");

            // The notch inset applies when there is no "Quit" child or when that child has a
            // Button. A "Quit" child without a Button skips it.
            if (null == tempQuitTransform || null != tempQuitTransform.GetComponent<UnityEngine.UI.Button>())
            {
                if (ManagerMediator.ScreenDevice.IsNotchInScreen)
                {
                    // Both anchors must differ from the centre point (0.5, 0.5), so centred panels
                    // keep their position.
                    if (uiView.RectTransform.anchorMax != Vector2.one * 0.5f &&
                        uiView.RectTransform.anchorMin != Vector2.one * 0.5f)
                    {
                        var distance = ManagerMediator.ConfigManager.ClientConfig.LiuHaiScreenEdgeDistance;
                        if (ManagerMediator.ScreenDevice.IsLandscape)
                        {
                            // With a distance of 40 in landscape, offsetMin becomes (40, 0) and
                            // offsetMax (-40, 0), pulling the left and right edges in by 40 units
                            // each. In portrait the top and bottom edges are pulled in instead.
                            uiView.RectTransform.offsetMax = new Vector2(-distance, 0);
                            uiView.RectTransform.offsetMin = new Vector2(distance, 0);
                        }
                        else
                        {
                            uiView.RectTransform.offsetMax = new Vector2(0, -distance);
                            uiView.RectTransform.offsetMin = new Vector2(0, distance);
                        }
                    }
                }
            }

            LogManager.Instance.PrintWatch(LogManager.StopWatchType.UI, "instantiate:" + uiName);
            LogManager.Instance.StartWatch(LogManager.StopWatchType.Monitoring);
            // Injection runs before action, so the callback receives a view whose fields are
            // already bound.
            AutoUIInjectFactory.Instance.GetUIInject(uiView);
            LogManager.Instance.PrintWatch(LogManager.StopWatchType.Monitoring, "GetUIInject:" + uiName);
            LogManager.Instance.PrintWatch(LogManager.StopWatchType.UI, "CreateUIView:" + uiName);
            LogManager.Instance.AddatlasObjList(uiInstanceLoader.InstanceAsset, uiName);
            action(newUILoadState);
#endregion
        }

        /// <summary>
        /// The config check runs before the cache lookup, so an unconfigured name returns null even
        /// when a camera exists for it.
        /// </summary>
        public Camera GetUI3DActorCamera(UIDefine.Name id)
        {
            Camera camera;

            var uiData = ManagerMediator.DataManager.ConfigManager.UIConfig.Find(id);
            if (uiData == null)
            {
                LogManager.LogError("没有配置", id);
                return null;
            }

            if (UI3DActorCameras.TryGetValue(id, out camera))
            {
                return camera;
            }

            // Each clone sits above the template at a height of the enum's integer value times 20,
            // so views with different names do not overlap. A value of 3 puts the clone 60 units
            // up.
            camera = GameObjectHelper.Instantiate(UI3DCamera.gameObject, null,
                UI3DCamera.transform.position + Vector3.up * (int) id * UI3DActorCameraDistance,
                UI3DCamera.transform.rotation).GetComponent<Camera>();
            if (null == camera)
            {
                LogManager.LogError("不能创建UI3DActor的摄像机", id);
                return null;
            }

            camera.name += id;

            // The callback can run after this method returns. The camera is still returned and
            // registered at once, possibly before it has a target texture.
            RSimpleResourceLoader<RRenderTextureLoader, RenderTexture>.Load(
                PathUtils.UI3DActorRenderTextureResourcePath, (isOk, renderTexture) =>
                {
                    if (!isOk || null == renderTexture)
                    {
                        LogManager.LogError("无法加载", PathUtils.UI3DActorRenderTextureResourcePath);
                        return;
                    }

                    // Each camera gets its own copy of the render texture, which
                    // RemoveUI3DActorCamera later destroys.
                    camera.targetTexture = UnityEngine.Object.Instantiate(renderTexture);

                    // The light prefab is attached only if the view is active when the texture
                    // arrives; otherwise the camera runs without it.
                    var ui = GetActiveUI(id);
                    if (ui == null)
                    {
                        LogManager.LogError(id, " don`t actiove!");
                    }
                    else
                    {
                        RInstancePrefabLoader.Load(ui.GetLightPath(), true, camera.transform);
                    }
                });

            UI3DActorCameras.Add(id, camera);

            // The double cast drops any fraction, so a configured 35.7 becomes 35.
            camera.fieldOfView = (float) (int) uiData.UI3DCameraFieldOfView;

            GameObjectHelper.SetActiveSilent(camera.gameObject, true);

            return camera;
        }

        /// <summary>
        /// An unknown name does nothing. The texture is detached from the camera before it is
        /// destroyed, and the camera object goes through the deferred Destroy.
        /// </summary>
        public void RemoveUI3DActorCamera(UIDefine.Name id)
        {
            Camera camera;
            if (!UI3DActorCameras.TryGetValue(id, out camera))
            {
                return;
            }

            var renderTexture = camera.targetTexture;
            camera.targetTexture = null;
            if (null != renderTexture)
            {
                UnityEngine.Object.DestroyImmediate(renderTexture);
            }

            GameObjectHelper.Destroy(camera.gameObject);
            UI3DActorCameras.Remove(id);
        }

        /// <summary>
        /// Creates one ShowParam per name on the first request and returns that same instance
        /// afterwards, so changes made to it persist between openings.
        /// </summary>
        public UIView.ShowParam GetStateKeepParam(UIDefine.Name id)
        {
            UIView.ShowParam param;
            if (_stateKeepParams.TryGetValue(id, out param))
            {
                return param;
            }

            param = new UIView.ShowParam(null);
            _stateKeepParams.Add(id, param);
            return param;
        }

        /// <summary>
        /// Marks entries whose view is missing or whose config says to recycle on scene change.
        /// Other entries stay cached. TickCached then disposes the marked entries at once.
        /// </summary>
        public void DestroyAllCachedUIViews()
        {
            NextCheckDestroyedCachedUIViews.Clear();
            foreach (var pair in CachedUIViewDict)
            {
                if (pair.Value.UILoadState != null && null != pair.Value.UILoadState.UIView &&
                    !pair.Value.UILoadState.UIView.UIData.IsRecyleImmediatelyOnChangeScene)
                {
                    continue;
                }

                NextCheckDestroyedCachedUIViews.Add(pair.Key);
            }

            TickCached();
        }

        /// <summary>
        /// The scan for expired entries runs at most every 10 seconds of run time, but marked
        /// entries are disposed on every call. With the last check at 100 and the time now 110.2,
        /// an entry due at 108 is marked and removed in the same call.
        /// </summary>
        private void TickCached()
        {
            var currentRunTimeBySeconds =
                ManagerMediator.SystemTimeManager.GetCurrentRunTimeBySeconds();
            if (currentRunTimeBySeconds - _lastCheckCachedUIViewTimeInSeconds >=
                _checkCachedUIViewIntervalInSeconds)
            {
                foreach (var pair in CachedUIViewDict)
                {
                    // Entries with no load state are marked regardless of their time.
                    if (pair.Value.UILoadState != null &&
                        !(pair.Value.DestroyTimeInSeconds <= currentRunTimeBySeconds))
                    {
                        continue;
                    }

                    NextCheckDestroyedCachedUIViews.Add(pair.Key);
                }

                _lastCheckCachedUIViewTimeInSeconds = currentRunTimeBySeconds;
            }

            var count = NextCheckDestroyedCachedUIViews.Count;
            // Removing from CachedUIViewDict here is allowed because the loop enumerates the
            // separate pending set. Ids already gone from the cache are skipped.
            foreach (var id in NextCheckDestroyedCachedUIViews)
            {
                CachedUIView cachedUIView;
                if (!CachedUIViewDict.TryGetValue(id, out cachedUIView))
                {
                    continue;
                }

                if (cachedUIView.UILoadState != null)
                {
                    cachedUIView.UILoadState.DoDispose();
                }

                CachedUIViewDict.Remove(id);
            }

            if (count <= 0)
            {
                return;
            }

            NextCheckDestroyedCachedUIViews.Clear();
        }

        /// <summary>
        /// Releases the sprites and fonts found under the given transform.
        /// </summary>
        public static void ReleaseUIResource(Transform transform)
        {
            RSpriteLoader.ReleaseAllSprites(transform);
            RFontLoader.ReleaseAllFonts(transform);
        }

        /// <summary>
        /// Uses InstanceAsset straight after Load without waiting, unlike CreateUIView. A type that
        /// injection cannot produce is logged and returns null.
        /// </summary>
        public T InitUIView<T>(string path, Transform parentTransform) where T : class
        {
            var objLoader = RInstancePrefabLoader.Load(path,true,parentTransform);
            T UIView = AutoInjectUI.TouchAutoInjectUI(objLoader.InstanceAsset, typeof(T)) as T;
            if (UIView == null)
            {
                LogManager.LogError(typeof(T)+" == null  path: "+path);
            }

            return UIView;
        }

#endregion

#region 属性

        /// <summary>
        /// Opening order matters here: GetTopActiveUI treats the last entry as the topmost view.
        /// </summary>
        public readonly List<UILoadState>                                ActiveUIViews;
        public readonly List<UIDefine.Name>                              FullScreenUINames;
        public readonly Dictionary<UIDefine.Name, List<UIDefine.Name>> PopupUINames;
        private readonly Dictionary<UIDefine.Name, UIView.ShowParam> _stateKeepParams;
        public readonly Dictionary<UIDefine.Name, Camera>              UI3DActorCameras;

        /// <summary>
        /// Closed views kept for reuse; CreateUIView takes an entry out again when the same name is
        /// opened.
        /// </summary>
        public readonly Dictionary<UIDefine.Name, CachedUIView>  CachedUIViewDict;
        /// <summary>
        /// A set, so an id marked by both DestroyAllCachedUIViews and the timed scan is disposed
        /// only once.
        /// </summary>
        public          Set<UIDefine.Name>                          NextCheckDestroyedCachedUIViews;
        /// <summary>
        /// Starts at 0, so the first timed scan happens once run time reaches 10 seconds.
        /// </summary>
        private         float                                       _lastCheckCachedUIViewTimeInSeconds;
        private const   float                                       _checkCachedUIViewIntervalInSeconds = 10;

        /// <summary>
        /// A struct, so values read from CachedUIViewDict are copies; changing one needs a write
        /// back into the dictionary.
        /// </summary>
        public struct CachedUIView
        {
            public UILoadState UILoadState;
            /// <summary>
            /// Compared against GetCurrentRunTimeBySeconds; once it is at or below the current run
            /// time, the entry is marked for removal.
            /// </summary>
            public float       DestroyTimeInSeconds;
        }

        public SceneTankActorController SceneTankActorController;

        public Transform RootTransform;

        public readonly Dictionary<string, Canvas>               Canvases;

        /// <summary>
        /// Every collection is created here and most are readonly, so Clear and the other methods
        /// only empty them and never replace them.
        /// </summary>
        public UIModel()
        {
            ActiveUIViews      = new List<UILoadState>();
            FullScreenUINames  = new List<UIDefine.Name>();
            PopupUINames       = new Dictionary<UIDefine.Name, List<UIDefine.Name>>();
            UI3DActorCameras   = new Dictionary<UIDefine.Name, Camera>();
            _stateKeepParams = new Dictionary<UIDefine.Name, UIView.ShowParam>();

            CachedUIViewDict = new Dictionary<UIDefine.Name, CachedUIView>();
            NextCheckDestroyedCachedUIViews = new Set<UIDefine.Name>();

            Canvases = new Dictionary<string, Canvas>();
        }

#endregion
    }
}
