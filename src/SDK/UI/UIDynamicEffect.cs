/*
 * Serializable config classes keep enum values as strings and parse them back on read, falling
 * back to the invalid or Default value. A controller wraps a TweenGroup view, and each Play
 * variant runs a coroutine now or after DelayTime through the task queue. That coroutine waits
 * until IsLoadComplete is set from outside, then shows the view, applies subclass parameters, runs
 * the start callback and plays. It runs the end callback at once or after LogicTime. Delayed tasks
 * are grouped under ToString(), so Destroy can cancel them before it notifies the destroy
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine.Events;

namespace com.bribevex.SDK.UI
{
    [Serializable]
    public class UIDynamicEffectControllerData
    {
        [SerializeField]
        private string _controllerTypeString = TypeUtils.GetEnumInvalid<UIDynamicEffectControllerType>().ToString();

        public float LogicTime;

        public float DelayTime;

        public int SameTimeShowMaxCount = -1;

        public UIDynamicEffectControllerType ControllerType
        {
            get { return StringUtils.ToEnum(_controllerTypeString, TypeUtils.GetEnumInvalid<UIDynamicEffectControllerType>()); }
        }
    }

    [Serializable]
    public class UIDynamicEffectData
    {
        /// <summary>
        /// Parsed by Id, where an unparseable name yields the invalid enum value.
        /// </summary>
        public string UIDynamicEffectNameString = TypeUtils.GetEnumInvalid<UIDynamicEffectName>().ToString();

        public UIDynamicEffectControllerData ControllerData = new UIDynamicEffectControllerData();

        public string PrefabPath;

        public bool IsPool;

        public int SameTimeShowMaxCount = 0;

        /// <summary>
        /// Parsed by SortingLayerType; SetParentToCanvas uses it to choose which canvas the effect
        /// is moved under.
        /// </summary>
        public string SortingLayerTypeString = SortingLayerType.Default.ToString();

        public UIDynamicEffectName Id
        {
            get { return StringUtils.ToEnum(UIDynamicEffectNameString, TypeUtils.GetEnumInvalid<UIDynamicEffectName>()); }
        }

        public SortingLayerType SortingLayerType
        {
            get { return StringUtils.ToEnum(SortingLayerTypeString, SortingLayerType.Default); }
        }
    }

    /// <summary>
    /// Base class for UI effects that plays a TweenGroup view, with optional start, end and init
    /// callbacks run on its GameObject.
    /// </summary>
    public abstract class UIDynamicEffectController : IUIDynamicEffectController
    {
        /// <summary>
        /// Becomes true during the first playback, so IsFirstPlay is true only once for each
        /// instance.
        /// </summary>
        private bool _isHavingPlay = false;

        protected UIDynamicEffectController(UIDynamicEffectControllerData uiDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName, TweenGroup view, UnityAction<IUIDynamicEffectController> destroyEvent)
        {
            ControllerData = uiDynamicEffectControllerData;
            Name = uiDynamicEffectName;
            View = view;
            _onDestroyEvent = destroyEvent;
            // IsLoadComplete starts false, so no playback or init callback runs until outside code
            // sets it.
            Active = true;
        }

        public UIDynamicEffectControllerData ControllerData { get; private set; }

        public UIDynamicEffectName Name { get; private set; }

        public TweenGroup View { get; set; }

        public bool IsLoadComplete { get; set; }
        protected bool IsFirstPlay { get; private set; }

        public bool Active { get; private set; }

        protected virtual void SetPlayParam(params object[] modeParams)
        {
        }

        /// <summary>
        /// Plays with no start or end callback, either at once or after DelayTime.
        /// </summary>
        public IUIDynamicEffectController PlayDefault(params object[] modeParams)
        {
            if (ControllerData.DelayTime <= 0)
            {
                PrivatePlay(null, null);
            }
            else
            {
                // 开个任务队列
                ManagerMediator.TaskQueueManager.DelayAction(() => { PrivatePlay(null, null); }, ControllerData.DelayTime, ToString());
            }

            return this;
        }

        public IUIDynamicEffectController PlayWithEnd(Action<GameObject> playEndAction, params object[] modeParams)
        {
            // 延迟下
            if (ControllerData.DelayTime <= 0)
            {
                PrivatePlay(null, playEndAction, modeParams);
            }
            else
            {
                // 开个任务队列
                ManagerMediator.TaskQueueManager.DelayAction(() => { PrivatePlay(null, playEndAction, modeParams); }, ControllerData.DelayTime, ToString());
            }

            return this;
        }

        public IUIDynamicEffectController Play(Action<GameObject> playStartAction, Action<GameObject> playEndAction, params object[] modeParams)
        {
            // 延迟下
            if (ControllerData.DelayTime <= 0)
            {
                PrivatePlay(playStartAction, playEndAction, modeParams);
            }
            else
            {
                // 开个任务队列
                ManagerMediator.TaskQueueManager.DelayAction(() => { PrivatePlay(playStartAction, playEndAction, modeParams); }, ControllerData.DelayTime, ToString());
            }

            return this;
        }

        public IUIDynamicEffectController Play(Action<GameObject> initAction, Action<GameObject> playStartAction, Action<GameObject> playEndAction, params object[] modeParams)
        {
            // The init coroutine is started before the play is scheduled and is not held back by
            // DelayTime. It runs once loading completes, so it can fire before a delayed play
            // begins.
            ContextEntranceUtils.StaticStartCoroutine(DoInitActionAsync(initAction));
            // 延迟下
            if (ControllerData.DelayTime <= 0)
            {
                PrivatePlay(playStartAction, playEndAction, modeParams);
            }
            else
            {
                // 开个任务队列
                ManagerMediator.TaskQueueManager.DelayAction(() => { PrivatePlay(playStartAction, playEndAction, modeParams); }, ControllerData.DelayTime, ToString());
            }

            return this;
        }

        private IEnumerator DoInitActionAsync(Action<GameObject> initAction)
        {
            if (null == initAction)
            {
                yield break;
            }
            // Polls once a frame and keeps waiting for as long as IsLoadComplete stays false.
            while (!IsLoadComplete)
            {
                yield return null;
            }

            initAction(View.gameObject);
        }

        /// <summary>
        /// 播放看一看
        /// </summary>
        private void PrivatePlay(Action<GameObject> playStartAction, Action<GameObject> playEndAction, params object[] modeParams)
        {
            // Only errors raised while starting the coroutine are caught and logged here; errors
            // in later frames happen after this method has returned.
            try
            {
                ContextEntranceUtils.StaticStartCoroutine(PrivatePlayAsync(playStartAction, playEndAction, modeParams));
            }
            catch (Exception e)
            {
                LogManager.LogException(Name, "动效报错啦, ", e);
            }
        }

        private IEnumerator PrivatePlayAsync(Action<GameObject> playStartAction, Action<GameObject> playEndAction, params object[] modeParams)
        {
            while (!IsLoadComplete)
            {
                yield return null;
            }

            if (null == View)
            {
                LogManager.LogError("NULL == View", Name);
                yield break;
            }

            // The view is activated before any callback or SetPlayParam runs, so they all see an
            // active GameObject.
            GameObjectHelper.SetActiveSilent(View.gameObject, true);

            View.UIDynamicEffectName = Name.ToString();

            // IsFirstPlay is true only on the first playback of this instance. It is set before
            // SetPlayParam so that subclasses reading it see the value for the current play.
            IsFirstPlay = !_isHavingPlay;
            _isHavingPlay = true;

            // 设置播放参数
            SetPlayParam(modeParams);
            // 播放前操作
            if (null != playStartAction)
            {
                playStartAction(View.gameObject);
            }

            // 开始播放
            if (null != View)
            {
                View.Play(false);
            }

            // After playing, a SetOrderInLayerComponent on the view's parent, if present, is asked
            // to reapply sorting order.
            SetOrderInLayerComponent setOrderInLayerComponent = View.transform.parent.GetComponent<SetOrderInLayerComponent>();
            if (null != setOrderInLayerComponent)
            {
                setOrderInLayerComponent.AutoSet();
            }

            // 无播放后操作
            if (null == playEndAction)
            {
                yield break;
            }

            // 播放后操作
            // ！！！ @一定要传参附带自己，否则在设置播放之后操作的时候可能会误删了
            if (ControllerData.LogicTime <= 0)
            {
                playEndAction(View.gameObject);
            }
            else
            {
                // Uses the same ToString() group, so Destroy cancels an end callback that has not
                // fired yet. View is read when the task runs, not when it is queued.
                ManagerMediator.TaskQueueManager.DelayAction(() => { playEndAction(View.gameObject); }, ControllerData.LogicTime, ToString());
            }
        }

        private readonly UnityAction<IUIDynamicEffectController> _onDestroyEvent;

        /// <summary>
        /// 销毁自己
        /// </summary>
        public void Destroy()
        {
            // Pending delayed plays and end callbacks are stopped before the owner is notified and
            // Active is cleared.
            ManagerMediator.TaskQueueManager.StopGroup(ToString());
            if (null != _onDestroyEvent)
            {
                _onDestroyEvent(this);
            }
            Active = false;
        }

        /// <summary>
        /// 设置父容器，静默不改变大小
        /// </summary>
        /// <param name="parent">父节点</param>
        public IUIDynamicEffectController SetParentSilent(Transform parent)
        {
            View.transform.SetParentSilent(parent, true);
            return this;
        }

        public IUIDynamicEffectController SetParentToCanvas()
        {
            // The config entry for this effect's Name supplies the sorting layer that picks the
            // target canvas. On failure the method returns null instead of this, so chained calls
            // need a null check.
            UIDynamicEffectData uiDynamicEffectData = ManagerMediator.ConfigManager.UIDynamicEffectConfig.Find(Name);
            if (null == uiDynamicEffectData)
            {
                LogManager.LogError("Invalid database");
                return null;
            }
            Transform transform = ContextRoot<UIRoot, UIContext>.Instance.CrossContext.InjectionBinder.GetInstance<UIModel>().GetCanvas(uiDynamicEffectData.SortingLayerType).transform;
            if (null == transform)
            {
                LogManager.LogError("Invalid parent");
                return null;
            }
            View.transform.SetParentSilent(transform, true);
            RectTransform rectTransform = View.gameObject.GetComponent<RectTransform>();
            if (null != rectTransform)
            {
                // Assigning the Vector2 anchoredPosition zeroes z while keeping x and y; for
                // example, (10, 20, 5) becomes (10, 20, 0).
                rectTransform.anchoredPosition3D = rectTransform.anchoredPosition;
            }
            else
            {
                // Without a RectTransform the world z is zeroed the same way.
                View.transform.position = new Vector3(View.transform.position.x, View.transform.position.y);
            }

            // Scale is reset to one after reparenting.
            View.transform.localScale = Vector3.one;

            return this;
        }

        public IUIDynamicEffectController SetParentToUIView(Canvas canvas)
        {
            UIDynamicEffectData uiDynamicEffectData = ManagerMediator.ConfigManager.UIDynamicEffectConfig.Find(Name);
            if (null == uiDynamicEffectData)
            {
                LogManager.LogError("Invalid database");
                return null;
            }
            Transform transform = canvas.transform;
            if (null == transform)
            {
                LogManager.LogError("Invalid parent");
                return null;
            }
            // Unlike SetParentToCanvas, this keeps the view's position unchanged and calls
            // SetParentSilent without the extra true argument.
            View.transform.SetParentSilent(transform);
            View.transform.localScale = Vector3.one;
            return this;
        }

        public override string ToString()
        {
            // Doubles as the task-queue group key for every delayed action of this controller.
            return null != View ? View.ToString() : string.Empty;
        }
    }
}

namespace com.bribevex.Logic.UI
{
    // 点对点，与BindPointController区分开
    public abstract class UIDynamicEffectControllerBetweenTwo : UIDynamicEffectController
    {
        protected UIDynamicEffectControllerBetweenTwo(UIDynamicEffectControllerData uiDynamicEffectControllerData, UIDynamicEffectName uiDynamicEffectName, TweenGroup view, UnityAction<IUIDynamicEffectController> destroyEvent)
            : base(uiDynamicEffectControllerData, uiDynamicEffectName, view, destroyEvent)
        {
        }

        /// <summary>
        /// Reads the source and target transforms from modeParams, giving null for any element that
        /// is not a Transform.
        /// </summary>
        protected void GetTwo(out Transform from, out Transform to, object[] modeParams)
        {
            from = null;
            to = null;
            if (modeParams.Length <= 0)
            {
                // An empty array leaves both outputs null and logs nothing.
                return;
            }
            // 如果外部传入了初始节点则尝试优先取一次
            if (modeParams.Length >= 2)
            {
                from = modeParams[0] as Transform;
                to = modeParams[1] as Transform;
            }
            else
            {
                // With one parameter, it serves as both source and target only on the first play;
                // later plays get from = null and log an error. For example, [A] gives from = A,
                // to = A the first time and from = null, to = A afterwards.
                from = IsFirstPlay ? modeParams[0] as Transform : null;
                to = modeParams[0] as Transform;
            }

            if (null == from)
            {
                // Errors are only logged, and the outputs keep whatever was assigned above, so
                // callers can receive one valid transform and one null.
                LogManager.LogError("invalid ui dynamic effect mode param: can't find From Transform");
                return;
            }
            if (null == to)
            {
                LogManager.LogError("invalid ui dynamic effect mode param: can't find To Transform");
                return;
            }
        }
    }
}
