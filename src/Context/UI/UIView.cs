/*
 * A Unity base class for UI screens that manages each screen's canvas, visibility, tween
 * animations and an optional 3D model drawn into a RawImage. StartView, marked PostConstruct,
 * builds the tween groups, sets the started flag and runs the init hooks. Each Show moves the
 * canvas to a suitable sorting layer and stores the show parameters. If the view has started, Show
 * re-runs the hooks, then plays show tweens, schedules any auto-close and binds the 3D render
 * texture. Hide tears down the actor and queues the hide tweens and canvas deactivation under a
 * task group named UIName plus "DelayClose", which Show also cancels. Hide then passes the load
 * state to UIModel's cache through RecycleUIView, while DestroyUI releases the loaders and
 * destroys the canvas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using com.bribevex.Common;
using com.bribevex.Context.Game;
using com.bribevex.Context.Game.GuangBo;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using EventTriggerListener = com.bribevex.SDK.UI.EventTriggerListener;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// Subclasses add behaviour by overriding InitAfterShow, AfterInitAfterShow, UpdateView, OnHide
    /// and GetActorShow, and the base class decides when each of these runs.
    /// </summary>
    public class UIView : UIViewBase, IAutoInjectUI
    {
        private Canvas _canvas;
        private RInstancePrefabLoader _currencyTiaoLoader;
        private RectTransform _rectTransform;

        /// <summary>
        /// These arrays are filled from the children the first time Show or Hide needs them and
        /// then reused, so tweens added to children after that lookup are not played.
        /// </summary>
        [NonSerialized] private UIShowTween[] _uiShowTweens;
        [NonSerialized] private UIHideTween[] _uiHideTweens;
        /// <summary>
        /// Holds one slot per UIActorGroupType value below Max, indexed by the enum's integer
        /// value. A slot stays null until a TweenGroup of that type is registered.
        /// </summary>
        [NonSerialized] public List<UIActorGroupList> UIActorGroups;
        public readonly ClickSignal OnClickSignal = new ClickSignal();

        /// <summary>
        /// Set by StartView and read by Show, so the init hooks are not run from Show before
        /// StartView has run them.
        /// </summary>
        private bool _isViewStartedEver;
        public readonly TickSignal OnTickSignal = new TickSignal();

        /// <summary>
        /// The 3D actor currently shown by this view. ShowUI3DActorAsync replaces it and HideActor
        /// destroys it.
        /// </summary>
        protected IActorController ActorController;

        public UILoadState UILoadState { get; set; }

        public UIConfig.UIData UIData { get; set; }

        public UIDefine.Name UIName { get; set; }

        public bool IsActive { get; set; }

        public SortingLayerType SortingLayerType { get; set; }

        public Transform Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => transform;
        }

        /// <summary>
        /// The setter reparents this view under the new canvas, so the value must be non-null
        /// because its transform is read.
        /// </summary>
        public Canvas Canvas
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => _canvas;
            set
            {
                _canvas = value;
                TransformHelper.SetParentSilent(transform, _canvas.transform);
            }
        }

        /// <summary>
        /// Both accessors go through GameObjectHelper.TouchComponent&lt;CanvasGroup&gt;, so raycast
        /// blocking is held on a CanvasGroup on this view's own GameObject.
        /// </summary>
        public bool IsBlocksRaycasts
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => GameObjectHelper.TouchComponent<CanvasGroup>(gameObject).blocksRaycasts;
            set
            {
                var canvasGroup = GameObjectHelper.TouchComponent<CanvasGroup>(gameObject);
                canvasGroup.blocksRaycasts = value;
            }
        }

        /// <summary>
        /// This property is write-only and changes only the CanvasGroup alpha (1 or 0), so a hidden
        /// view stays active and keeps its raycast setting.
        /// </summary>
        public bool IsVisible
        {
            set
            {
                var canvasGroup = GameObjectHelper.TouchComponent<CanvasGroup>(gameObject);
                canvasGroup.alpha = value ? 1 : 0;
            }
        }

        public RectTransform RectTransform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => _rectTransform ?? (_rectTransform = GetComponent<RectTransform>());
        }

        public ShowParam ShowParams { get; private set; }
        public bool IsBackOpen { get; private set; }

        /// <summary>
        /// Returns false for the message-box screens and the listed idiom screens, and true for
        /// every unlisted name. IdiomActivity is decided by the idiom model's activity at call
        /// time. For example, MessageBoxBuy gives false and a screen missing from the switch gives
        /// true.
        /// </summary>
        public static bool CanBackOpenTo(UIDefine.Name uiName)
        {
            switch (uiName)
            {
                case UIDefine.Name.MessageBox:
                case UIDefine.Name.MessageBox1:
                case UIDefine.Name.MessageBox2:
                case UIDefine.Name.MessageBox3:
                case UIDefine.Name.MessageTextBox:
                case UIDefine.Name.MessageBoxBuy:
                case UIDefine.Name.MessageBoxConnection:
                    return false;
                case UIDefine.Name.IdiomActivity:
                    return Singleton<IdiomModel>.Instance.IdiomActivity.IsActivityBackOpen;
                case UIDefine.Name.IdiomGetTiShi:
                case UIDefine.Name.IdiomTiaoZhan:
                case UIDefine.Name.IdiomTiaoZhanMain:
                case UIDefine.Name.IdiomFillInTheBlankSuccess:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Looked up from UIModel by UIName on every read, so the value is never stored on the
        /// view.
        /// </summary>
        public ShowParam StateKeepParam
            => Singleton<UIModel>.Instance.GetStateKeepParam(UIName);

        public IUIDynamicEffectController BeginnerGuideView { get; set; }

        /// <summary>
        /// The base version always returns null and logs an error when an actor controller exists
        /// that is not a SceneTankActorController. Callers treat null as meaning there is no image
        /// to draw an actor into, and they return early.
        /// </summary>
        protected virtual RawImage GetActorShow()
        {
            if (ActorController != null && !(ActorController is SceneTankActorController))
                LogManager.LogError("需要重写RawImage GetActorShow()");

            return null;
        }

        public virtual string GetLightPath()
        {
            return PathUtils.UI3DLightResourcePath;
        }

        /// <summary>
        /// Null when UIModel has no 3D actor camera for this UIName, because of the ?. operator.
        /// </summary>
        public RenderTexture UI3DRenderTexture => Singleton<UIModel>.Instance.GetUI3DActorCamera(UIName)?.targetTexture;

        protected virtual bool IsShowCurrencyItems => true;

        #region Action

        /// <summary>
        /// Tween groups are gathered before the hooks so that subclass init code can play them.
        /// Exceptions from the hooks are logged and not rethrown.
        /// </summary>
        [PostConstruct]
        public virtual void StartView()
        {
            RefreshUIActorGroup();

            // The flag is set before the hooks run, so later Show calls still run the hooks even
            // if this first run throws.
            _isViewStartedEver = true;

            try
            {
                Singleton<LogManager>.Instance.StartWatch(LogManager.StopWatchType.UI);

                InitAfterShow();
                AfterInitAfterShow();

                Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.UI, $"InitAfterShow:{UIName}");

                if (IsShowCurrencyItems)
                {
                }
            }
            catch (Exception e)
            {
                LogManager.LogException(e);
            }
        }
        /// <summary>
        /// ExtraCacheTime is zeroed so the extra time added by earlier Show calls is not carried
        /// over. The loaders are passed by ref so that Release can update the fields.
        /// </summary>
        public void DestroyUI()
        {
            UIData.ExtraCacheTime = 0;
            
            AbstractResourceLoader.Release(ref _currencyTiaoLoader);
            AbstractResourceLoader.Release(ref UILoadState.UIResourceLoader);
            if (null != _canvas)
            {
                // The Canvas setter and RefreshSortingLayerType parent this view under the canvas,
                // so destroying the canvas object also removes the view's hierarchy.
                GameObjectHelper.DestroyImmediate(_canvas.gameObject);
                _canvas = null;
            }
        }

        // 回收界面，也意味着此界面不再打开
        public void RecycleUIView()
        {
            // SceneLoading is never put into the cache by this method.
            if (UIName == UIDefine.Name.SceneLoading)
                return;
            // Each name can be cached only once. A second recycle under the same name logs an
            // error and keeps the existing entry, which also keeps Dictionary.Add from throwing on
            // a duplicate key.
            if (Singleton<UIModel>.Instance.CachedUIViewDict.ContainsKey(UIName))
            {
                LogManager.LogError("不能回收已经缓存的UI", UIName);
                return;
            }

            // The expiry time is the current run time plus the CacheType value as an integer plus
            // ExtraCacheTime. For example, with a run time of 1000, a cast CacheType of 60 and an
            // ExtraCacheTime of 30, DestroyTimeInSeconds is 1090.
            var cachedUIView = new UIModel.CachedUIView
            {
                UILoadState = UILoadState,
                DestroyTimeInSeconds = ManagerMediator.SystemTimeManager.GetCurrentRunTimeBySeconds() +
                                       (int)UIData.CacheType + UIData.ExtraCacheTime
            };

            Singleton<UIModel>.Instance.CachedUIViewDict.Add(UIName, cachedUIView);
            // Only the Delayed cache type is queued for the next destroy check, and the name is
            // added only once.
            if (UIData.CacheType == UIConfig.CacheType.Delayed &&
                !Singleton<UIModel>.Instance.NextCheckDestroyedCachedUIViews.Contains(UIName))
            {
                Singleton<UIModel>.Instance.NextCheckDestroyedCachedUIViews.Add(UIName);
            }
        }

        /// <summary>
        /// Only pop-ups are moved, and only while more than one view is active. The loop walks
        /// ActiveUIViews backwards from the second-to-last entry and takes the first view whose
        /// layer and the layer above it are both valid. This view is then placed one layer higher:
        /// a view found on layer value 3 puts this one on 4.
        /// </summary>
        private void RefreshSortingLayerType()
        {
            // A sorting layer name that does not parse as the enum becomes the invalid value,
            // which then fails the range check.
            var originalSortingLayerType = StringUtils.ToEnum(Canvas.sortingLayerName,
                TypeUtils.GetEnumInvalid<SortingLayerType>());
            var sortingLayerType = originalSortingLayerType;
            if (UIData.Type == UIDefine.OpenType.PopUp
                && sortingLayerType >= 0
                && sortingLayerType < SortingLayerType.Max
                && Singleton<UIModel>.Instance.ActiveUIViews.Count > 1)
            {
                for (var index = Singleton<UIModel>.Instance.ActiveUIViews.Count - 2; index >= 0; --index)
                {
                    var uiLoadState = Singleton<UIModel>.Instance.ActiveUIViews[index];
                    if (uiLoadState == null || null == uiLoadState.UIView || null == uiLoadState.UIView.Canvas)
                        continue;

                    var type = StringUtils.ToEnum(uiLoadState.UIView.Canvas.sortingLayerName,
                        TypeUtils.GetEnumInvalid<SortingLayerType>());
                    // Views are skipped when their layer or the next layer up is not a defined
                    // enum value, or when their layer lies outside 0 to Max.
                    if (!TypeUtils.IsEnumDefined(type) || !TypeUtils.IsEnumDefined(type + 1) ||
                        type < 0 || type >= SortingLayerType.Max)
                        continue;
                    sortingLayerType = type + 1;
                    break;
                }

                // When no other view changes the layer, the current canvas is kept and only the
                // sorting component is reset.
                if (sortingLayerType == originalSortingLayerType)
                {
                    GameObjectHelper.TouchComponent<AutoSetSortingLayerComponent>(gameObject).AutoReset();
                    return;
                }

                var newCanvasPrefab = Singleton<UIModel>.Instance.GetCanvas(sortingLayerType);
                if (null == newCanvasPrefab)
                {
                    LogManager.LogError("找不到UI对应的Canvas");
                    return;
                }

                // The new canvas is created under the old canvas's parent, so it sits in the same
                // place in the hierarchy.
                var newCanvas = GameObjectHelper.Instantiate(newCanvasPrefab.gameObject, Canvas.transform.parent);
                if (null == newCanvas)
                {
                    LogManager.LogError(UIName, "无法得到Canvas:", sortingLayerType);
                    return;
                }

                // The view is reparented before the old canvas is destroyed, so it is not
                // destroyed along with it.
                TransformHelper.SetParentSilent(transform, newCanvas.transform);
                GameObjectHelper.Destroy(Canvas.gameObject);
                Canvas = newCanvas.GetComponent<Canvas>();
                GameObjectHelper.TouchComponent<AutoSetSortingLayerComponent>(gameObject).AutoReset();
            }
        }

        public void Show(bool isPlayTween = true, object[] showParams = null, bool isBackOpen = false)
        {
            Singleton<LogManager>.Instance.StartWatch(LogManager.StopWatchType.UI);

            RefreshSortingLayerType();

            // Replaced on every call, and a null array becomes an empty list.
            ShowParams = new ShowParam(showParams);
            IsBackOpen = isBackOpen;
            var isViewStartedEver = _isViewStartedEver;

            // The canvas and view are activated before the hooks run, so subclass init code works
            // on active objects.
            GameObjectHelper.SetActiveSilent(Canvas.gameObject, true);
            GameObjectHelper.SetActiveSilent(transform.gameObject, true);
            IsBlocksRaycasts = true;
            IsActive = true;

            // On a first Show that comes before StartView, the hooks are skipped because StartView
            // will run them.
            if (isViewStartedEver)
            {
                try
                {
                    InitAfterShow();

                    Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.UI,
                        $"UIView InitAfterShow {UIName}");
                    AfterInitAfterShow();
                    Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.UI,
                        $"UIView AfterInitAfterShow:{UIName}");

                    if (IsShowCurrencyItems)
                    {
                        Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.UI,
                            $"UIView ShowCurrencyItems {UIName}");
                    }
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                }
            }

            if (isPlayTween)
            {
                // OnStop is cleared before each tween plays, so a callback set by an earlier show
                // does not fire again.
                _uiShowTweens = _uiShowTweens ?? transform.GetComponentsInChildren<UIShowTween>(true);
                if (_uiShowTweens != null)
                    foreach (var t in _uiShowTweens)
                    {
                        t.OnStop = null;
                        t.PerformActing();
                    }
            }

            // Stopping this group cancels both a pending auto-close and any deactivation still
            // queued by Hide, since both use the same group name. This lets a view shown again
            // during its hide tween stay active.
            ManagerMediator.TaskQueueManager.StopGroup($"{UIName}{"DelayClose"}");
            // A positive AutoHideTime dispatches the close signal for this UIName once that delay
            // has passed, and zero or less schedules nothing.
            if (UIData.AutoHideTime > 0)
            {
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                    {
                        Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
                    }, UIData.AutoHideTime,
                    $"{UIName}{"DelayClose"}");
            }

            InitUIActor();
            Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.UI, $"show{UIName}");

            // 显示出来的界面检测广播是否要播放
            Singleton<GuangBoModel>.Instance.PlayGuangBo();
            // Each Show adds 30 to the cache lifetime that RecycleUIView uses, so three shows add
            // 90 until DestroyUI resets it.
            UIData.ExtraCacheTime += 30;

            Singleton<UIModel>.Instance.OpenUIStartTime = -1;
            Singleton<UIModel>.Instance.IsShowWaitServerResponse = false;
        }

        /// <summary>
        /// Removing all listeners first keeps repeated shows from registering UpdateView more than
        /// once. An override that skips base stops UpdateView from receiving ticks.
        /// </summary>
        protected virtual void InitAfterShow()
        {
            OnTickSignal.RemoveAllListeners();
            OnTickSignal.AddListener(UpdateView);
        }

        protected virtual void AfterInitAfterShow()
        {
        }

        protected virtual void UpdateView(float deltaTimeInSecond)
        {
        }

        /// <summary>
        /// Tick listeners are removed first, so UpdateView stops at once even while the hide tween
        /// plays.
        /// </summary>
        public void Hide(bool isPlayTween = true, UnityEngine.Events.UnityAction completeAction = null)
        {
            OnTickSignal.RemoveAllListeners();
            OnHide();
            StopPerformUIActorGroup();
            IsBlocksRaycasts = false;
            // The tweens are looked up and cached even when isPlayTween is false, and later shows
            // reuse this cache.
            _uiHideTweens = _uiHideTweens ?? transform.GetComponentsInChildren<UIHideTween>(true);

            ManagerMediator.TaskQueueManager.StopGroup($"{UIName}{"DelayClose"}");
            // The first delegate plays every hide tween in reverse, and the second deactivates the
            // canvas and calls completeAction. The delay passed is the first hide tween's
            // TotalTime, clamped at zero, and no other tween's length is used. For example, with
            // tweens of 0.3 and 0.5 listed in that order, the delay is 0.3. Without tweens, or
            // with isPlayTween false, the delay is 0.
            ManagerMediator.TaskQueueManager.DelayAction((() =>
                {
                    if (!isPlayTween || _uiHideTweens == null || _uiHideTweens.Length <= 0)
                        return;
                    for (var index = 0; index < _uiHideTweens.Length; index++)
                    {
                        _uiHideTweens[index].PerformReverseActing();
                    }
                }),
                () =>
                {
                    GameObjectHelper.SetActiveSilent(Canvas.gameObject, false);
                    completeAction?.Invoke();
                    IsActive = false;
                },
                (isPlayTween && _uiHideTweens != null && _uiHideTweens.Length > 0)
                    ? Math.Max(0f, _uiHideTweens[0].TotalTime)
                    : 0f, $"{UIName}{"DelayClose"}");
            // IsActive becomes false at once, before the delayed step sets it again.
            IsActive = false;

            // The view is recycled right away, so its cache entry exists while the hide tween is
            // still playing.
            RecycleUIView();
        }

        protected virtual void OnHide()
        {
            // Destroys the actor and removes this UIName's 3D camera, then drops the guide effect,
            // destroying it first only if it is active.
            HideActor();
            Singleton<UIModel>.Instance.RemoveUI3DActorCamera(UIName);

            if (BeginnerGuideView != null && BeginnerGuideView.Active)
            {
                ManagerMediator.UIDynamicEffectManager.Destroy(BeginnerGuideView);
            }

            BeginnerGuideView = null;
        }

        /// <summary>
        /// With a group given, this clears every list and registers only that group. Without one,
        /// it clears the lists and rescans all child TweenGroups, including inactive ones. Groups
        /// whose type is out of range are logged and skipped.
        /// </summary>
        public void RefreshUIActorGroup(TweenGroup newGroup = null)
        {
            if (UIActorGroups == null)
            {
                UIActorGroups = new List<UIActorGroupList>();
                // Creates one null slot per type below Max, so a slot's index equals the type's
                // integer value.
                for (var index = 0; index < (int)UIActorGroupType.Max; index++)
                {
                    UIActorGroups.Add(null);
                }
            }

            foreach (var list in UIActorGroups)
            {
                if (list == null)
                    continue;
                list.Clear();
            }

            if (null != newGroup)
            {
                // An out-of-range type logs an error and leaves every list empty, because the
                // clear above has already run.
                if ((int)newGroup.UiActorGroupType < 0 || (int)newGroup.UiActorGroupType >= UIActorGroups.Count)
                {
                    LogManager.LogError("The ui dynamic effect type is ", newGroup.UiActorGroupType, ", gameObject is ",
                        newGroup.name);
                    return;
                }

                if (UIActorGroups[(int)newGroup.UiActorGroupType] == null)
                {
                    UIActorGroups[(int)newGroup.UiActorGroupType] = new UIActorGroupList();
                }

                UIActorGroups[(int)newGroup.UiActorGroupType].UIActorGroups.Add(newGroup);
                return;
            }

            foreach (var list in UIActorGroups)
            {
                if (list == null)
                    continue;
                list.Clear();
            }

            var groups = GetComponentsInChildren<TweenGroup>(true);
            if (groups == null)
                return;
            foreach (var it in groups)
            {
                if (null == it)
                    continue;

                if ((int)it.UiActorGroupType < 0 || (int)it.UiActorGroupType >= UIActorGroups.Count)
                {
                    LogManager.LogError("The ui dynamic effect type is ", it.UiActorGroupType, ", gameObject is ",
                        it.name);
                    continue;
                }

                if (UIActorGroups[(int)it.UiActorGroupType] == null)
                {
                    UIActorGroups[(int)it.UiActorGroupType] = new UIActorGroupList();
                }

                UIActorGroups[(int)it.UiActorGroupType].UIActorGroups.Add(it);
            }
        }

        [Serializable]
        public class UIActorGroupList
        {
            /// <summary>
            /// Kept as a list inside a class so that a slot can hold several groups of the same
            /// type.
            /// </summary>
            public List<TweenGroup> UIActorGroups = new List<TweenGroup>();

            public void Clear()
            {
                UIActorGroups.Clear();
            }
        }

        /// <summary>
        /// Does nothing for a type that is out of range or has no slot, and skips groups that are
        /// null or disabled.
        /// </summary>
        public void PerformUIActorGroup(UIActorGroupType uiActorGroupType = UIActorGroupType.Default,
            bool isReverse = false)
        {
            if (UIActorGroups == null || (int)uiActorGroupType < 0 || (int)uiActorGroupType >= UIActorGroups.Count ||
                UIActorGroups[(int)uiActorGroupType] == null ||
                UIActorGroups[(int)uiActorGroupType].UIActorGroups == null)
                return;
            foreach (var it in UIActorGroups[(int)uiActorGroupType].UIActorGroups)
            {
                if (null == it || !it.enabled)
                    continue;

                it.Play(isReverse);
            }
        }

        public void StopPerformUIActorGroup(UIActorGroupType uiActorGroupType = UIActorGroupType.Default)
        {
            if (UIActorGroups == null || (int)uiActorGroupType < 0 || (int)uiActorGroupType >= UIActorGroups.Count ||
                UIActorGroups[(int)uiActorGroupType] == null ||
                UIActorGroups[(int)uiActorGroupType].UIActorGroups == null)
                return;
            foreach (var it in UIActorGroups[(int)uiActorGroupType].UIActorGroups)
            {
                if (null == it || !it.enabled)
                    continue;

                it.StopPlay();
            }
        }

        /// <summary>
        /// Returns the longest TimeInSeconds in the slot, or 0 when it is empty or missing. Unlike
        /// Perform, this counts disabled groups. For example, groups of 0.4 and 1.2 seconds give
        /// 1.2.
        /// </summary>
        public float GetUIActorGroupTime(UIActorGroupType uiActorGroupType = UIActorGroupType.Default)
        {
            if (UIActorGroups == null || (int)uiActorGroupType < 0 || (int)uiActorGroupType >= UIActorGroups.Count ||
                UIActorGroups[(int)uiActorGroupType] == null ||
                UIActorGroups[(int)uiActorGroupType].UIActorGroups == null)
                return 0;
            var result = 0f;
            foreach (var it in UIActorGroups[(int)uiActorGroupType].UIActorGroups)
            {
                if (null == it)
                    continue;
                result = Math.Max(result, it.TimeInSeconds);
            }

            return result;
        }

        public void OnClick(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
        {
            // Forwards the clicked object's EventTriggerListener to the listeners, which receive
            // null if the object has none.
            OnClickSignal.Dispatch(go.GetComponent<EventTriggerListener>());
        }

        protected virtual bool NeedShowCurrencyTiaoInUIView()
        {
            return true;
        }

        /// <summary>
        /// Binds the render texture to the actor image, and the texture is null when no camera is
        /// registered for this UIName.
        /// </summary>
        public void InitUIActor()
        {
            var current = GetActorShow();
            if (null == current)
                return;
            GameObjectHelper.SetActiveSilent(current.gameObject, true);

            current.texture = UI3DRenderTexture;
        }

        /// <summary>
        /// The actor is destroyed first and the image is then cleared and hidden. The camera is
        /// removed here only when the view has an image.
        /// </summary>
        public void HideActor()
        {
            if (ActorController != null)
            {
                ManagerMediator.ActorObjectManager.DestroyObjectImmediately(ActorController);
                ActorController = null;
            }

            var current = GetActorShow();
            if (null == current)
                return;
            current.texture = null;
            GameObjectHelper.SetActiveSilent(current.gameObject, false);

            Singleton<UIModel>.Instance.RemoveUI3DActorCamera(UIName);
        }
        #endregion

        #region ANyscSHow

        /// <summary>
        /// A coroutine that replaces any current actor, creates one from the model id with this
        /// UIName's camera, and waits for InstantiateAsync. The texture is bound and the image
        /// shown only after loading, so the image is never shown before the actor has loaded.
        /// </summary>
        public IEnumerator ShowUI3DActorAsync(Transform transformData, int modelId)
        {
            if (ActorController != null)
            {
                ManagerMediator.ActorObjectManager.DestroyObjectImmediately(ActorController);
                ActorController = null;
            }

            var rawImage = GetActorShow();
            if (null == rawImage)
            {
                LogManager.LogError("没有找到RawImage");
                yield break;
            }

            ActorController = ManagerMediator.ActorObjectManager.CreateUI3DActor(modelId,
                Singleton<UIModel>.Instance.GetUI3DActorCamera(UIName),
                new TransformHelper.TransformData(transformData));
            
            yield return ActorController.InstantiateAsync(true, ManagerMediator.UIModelPreloadedPrefabPoolManager, PrefabPoolManager.PrefabPriority.High);

            rawImage.texture = UI3DRenderTexture;
            GameObjectHelper.SetActiveSilent(rawImage.gameObject, true);
        }
        
        /// <summary>
        /// Same flow as the model-id overload, but the actor is created from a prefab resource
        /// path.
        /// </summary>
        public IEnumerator ShowUI3DActorAsync(Transform transformData, string prefabResourcePath)
        {
            if (ActorController != null)
            {
                ManagerMediator.ActorObjectManager.DestroyObjectImmediately(ActorController);
                ActorController = null;
            }

            var rawImage = GetActorShow();
            if (null == rawImage)
            {
                LogManager.LogError("没有找到RawImage");
                yield break;
            }
            
            ActorController=ManagerMediator.ActorObjectManager.CreateUI3DActor(prefabResourcePath,
                Singleton<UIModel>.Instance.GetUI3DActorCamera(UIName), new TransformHelper.TransformData(transformData));
            
            yield return ActorController.InstantiateAsync(true, ManagerMediator.UIModelPreloadedPrefabPoolManager, PrefabPoolManager.PrefabPriority.High);

            rawImage.texture = UI3DRenderTexture;
            GameObjectHelper.SetActiveSilent(rawImage.gameObject, true);
        }

        #endregion


        /// <summary>
        /// Wraps the argument array passed to Show in a list that can grow, so a screen can read
        /// and write its arguments by position.
        /// </summary>
        public class ShowParam
        {
            private readonly List<object> _params;

            public ShowParam(object[] param)
            {
                if (param == null)
                {
                    _params = new List<object>();
                    return;
                }

                _params = ContainerUtils.ToList(param);
            }

            /// <summary>
            /// There is no bounds check, so an index outside the list throws from the List indexer.
            /// A null element gives false.
            /// </summary>
            public bool IsTargetType<T>(int index)
            {
                return _params[index] is T;
            }

            public T GetParam<T>(int index)
            {
                return GetParam(index, default(T));
            }

            /// <summary>
            /// An out-of-range index returns defaultValue, but an element of another type throws on
            /// the cast. For example, with [5, "a"], GetParam&lt;int&gt;(0) gives 5 and
            /// GetParam&lt;int&gt;(2, -1) gives -1.
            /// </summary>
            public T GetParam<T>(int index, T defaultValue)
            {
                return index < 0 || index >= _params.Count ? defaultValue : (T)_params[index];
            }

            /// <summary>
            /// A negative index is ignored and an index inside the list overwrites that entry. A
            /// larger index asks ContainerUtils.Resize for index + 1 entries with a factory that
            /// returns value. For example, a count of 2 and SetParam(4, x) requests 5 entries.
            /// </summary>
            public void SetParam<T>(int index, T value)
            {
                if (index < 0)
                {
                    return;
                }

                if (index < _params.Count)
                {
                    _params[index] = value;
                    return;
                }

                ContainerUtils.Resize(_params, index + 1, () => value);
            }
        }
    }
}
