/*
 * Drives DOTween animations on the GameObject this component is attached to, from the serialized
 * settings in TweenData. PerformActing and PerformReverseActing both call Init, scale Time and
 * DelayTime by TimeRate, and dispatch on ActingType. The chosen method then works out start and
 * end vectors and passes a setter lambda to Do. Do adds delay, loops, ease, the completion
 * callback and an id, and keeps TweenData.IsActing in step. KillActing finds the tween again
 * through that id. The public static helpers build their own one-shot tweens that neither Do nor
 * KillActing track.
 */
#region Using Namespace
using System;
using System.Globalization;

using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

using UnityEngine;
using UnityEngine.UI;

using com.bribevex.Common;
#endregion
namespace com.bribevex.SDK
{
    /// <summary>
    /// Tween 的基类
    /// </summary>
    [Serializable]
    public class TweenBase : MonoBehaviour
    {
        #region [Public Fields]
        /// <summary>
        /// Duration actually handed to DOTween, worked out by PerformActing or PerformReverseActing
        /// as TweenData.Time divided by TweenData.TimeRate and overwritten on every such call; Do
        /// reads it.
        /// </summary>
        public float TweenDataTime;
        /// <summary>
        /// Delay actually handed to DOTween, worked out the same way as TweenDataTime from
        /// TweenData.DelayTime.
        /// </summary>
        public float TweenDataDelayTime;

        /// <summary>
        /// The acting type is serialized as its enum name, not its number, so reordering the enum
        /// does not change what a saved component plays.
        /// </summary>
        [SerializeField]
        private string _actingTypeString = ActingType.Scale.ToString();

        /// <summary>
        /// tween数据
        /// </summary>
        public TweenData TweenData = new TweenData();
        /// <summary>
        /// 开始时的 事件
        /// </summary>
        public TweenEvent OnStart = new TweenEvent();
        /// <summary>
        /// 结束时的 事件
        /// </summary>
        public TweenEvent OnStop = new TweenEvent();

        public ActingType ActingType
        {
            get
            {
                // Parses the stored name on every read and passes Scale as the fallback value for
                // the conversion.
                return StringUtils.ToEnum(_actingTypeString, ActingType.Scale);
            }

            set
            {
                // Stores the name, so the next read parses back the same member.
                _actingTypeString = value.ToString();
            }
        }
        #endregion

        #region [Public Methods]
        /// <summary>
        /// Copies only the acting type and a shallow copy of TweenData into the target. The OnStart
        /// and OnStop events and the two computed timing fields stay as they are on the target.
        /// </summary>
        public void CopyTo(TweenBase tweenBase)
        {
            tweenBase._actingTypeString = _actingTypeString;
            // Because the copy is shallow, any reference-type members inside TweenData end up
            // shared between the two components.
            tweenBase.TweenData = TweenData.ShallowCopy() as TweenData;
        }

        /// <summary>
        /// 获取动画总时间
        /// </summary>
        public float TotalTime
        {
            // Uses the raw Time and DelayTime, not the values divided by TimeRate that the tween
            // is actually given.
            get
            {
                if (TweenData.IsOnce)
                {
                    // IsOnce is checked first and wins over any count, for example a delay of 0.5
                    // and a time of 1 give 1.5.
                    return TweenData.DelayTime + TweenData.Time;
                }
                else
                {
                    // A negative count is reported as 0. Otherwise each repeat counts the delay
                    // plus the time, for example (0.5 + 1) * 3 = 4.5.
                    return (TweenData.TweenCount < 0)
                        ? 0
                        : (TweenData.DelayTime + TweenData.Time) * TweenData.TweenCount;
                }
            }
        }
        /// <summary>
        /// 循环次数
        /// </summary>
        private int LoopCount
        {
            get
            {
                // IsOnce beats IsLoop, and IsLoop beats TweenCount. The -1 is DOTween's value for
                // endless loops, passed to SetLoops in Do.
                return TweenData.IsOnce ? 1 : ((TweenData.IsLoop) ? -1 : TweenData.TweenCount);
            }
        }

        /// <summary>
        /// 初始化DoTween设置
        /// </summary>
        public static void InitDoTween()
        {
            // Passes true to recycle tweens by default and true to turn on DOTween's safe mode,
            // sets verbose logging, and reserves room for 2000 tweeners and 10 sequences.
            DOTween.Init(true, true, LogBehaviour.Verbose).SetCapacity(2000, 10);
        }
        /// <summary>
        /// 初始化DoTween
        /// </summary>
        private void Start()
        {
            // Unity calls Start after the first OnEnable, so an auto-played tween on the first
            // enable is built before this call.
            InitDoTween();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        void OnEnable()
        {
            // Auto-play runs every time the component is enabled, not only the first time.
            if (TweenData.IsAutoPlay)
            {
                PerformActing();
            }

        }
        /// <summary>
        /// 关闭Do
        /// </summary>
        void OnDisable()
        {
            // Killing on disable resets IsActing, so the next OnEnable can start the tween again
            // instead of hitting the already-acting guard.
            if (TweenData.IsActing)
            {
                KillActing();
            }
        }
        /// <summary>
        /// 执行动画
        /// </summary>
        public void PerformActing()
        {
            // While a tracked tween runs, a second call does nothing and does not restart or queue
            // anything.
            if (TweenData.IsActing)
            {
                return;
            }

            // Init runs before the active check, so for Alpha the colour is read into From and To
            // even when nothing then plays.
            Init();

            // TweenData.IsActive lets the tween be switched off in data. activeSelf checks only
            // this GameObject's own flag, not its parents.
            if (!(TweenData.IsActive && gameObject.activeSelf))
            {
                return;
            }
            //根据时间缩放比例 修正运行速度
            TweenDataTime = MathUtils.SafeDivideFloat(TweenData.Time, TweenData.TimeRate);
            TweenDataDelayTime = MathUtils.SafeDivideFloat(TweenData.DelayTime, TweenData.TimeRate);

            // An acting type with no case here starts nothing and leaves IsActing false.
            switch (ActingType)
            {
                case ActingType.Position:
                    DoPositionActing();
                    break;
                case ActingType.RectPosition:
                    DoRectPositionActing();
                    break;
                case ActingType.LineRendererStartPosition:
                    DoLineRendererPositionActing(true);
                    break;
                case ActingType.LineRendererEndPosition:
                    DoLineRendererPositionActing(false);
                    break;
                case ActingType.Scale:
                    DoScaleActing();
                    break;
                case ActingType.Rotation:
                    DoRotationActing();
                    break;
                case ActingType.Color:
                    DoColorActing();
                    break;
                case ActingType.Alpha:
                    DoAlphaActing();
                    break;
                case ActingType.ImageFill:
                    DoImageFillActing();
                    break;
                case ActingType.ImageTiled:
                    DoImageTiledActing();
                    break;
                case ActingType.TextNumber:
                    DoTextNumberActing();
                    break;
            }
        }

        /// <summary>
        /// 执行反向动画
        /// </summary>
        public void PerformReverseActing()
        {
            // Same guard, Init call, active check and timing as PerformActing. Only the Do…
            // methods chosen differ, and those swap start and end.
            if (TweenData.IsActing)
            {
                return;
            }

            Init();

            if (!(TweenData.IsActive && gameObject.activeSelf))
            {
                return;
            }
            // Scaled by TimeRate just as in PerformActing, so both directions take the same time.
            TweenDataTime = MathUtils.SafeDivideFloat(TweenData.Time, TweenData.TimeRate);
            TweenDataDelayTime = MathUtils.SafeDivideFloat(TweenData.DelayTime, TweenData.TimeRate);

            switch (ActingType)
            {
                case ActingType.Position:
                    DoReversePositionActing();
                    break;
                case ActingType.RectPosition:
                    DoReverseRectPositionActing();
                    break;
                case ActingType.LineRendererStartPosition:
                    DoReverseLineRendererPositionActing(true);
                    break;
                case ActingType.LineRendererEndPosition:
                    DoReverseLineRendererPositionActing(false);
                    break;
                case ActingType.Scale:
                    DoReverseScaleActing();
                    break;
                case ActingType.Rotation:
                    DoReverseRotationActing();
                    break;
                case ActingType.Color:
                    DoReverseColorActing();
                    break;
                case ActingType.Alpha:
                    DoReverseAlphaActing();
                    break;
                case ActingType.ImageFill:
                    DoReverseImageFillActing();
                    break;
                case ActingType.ImageTiled:
                    DoReverseImageTiledActing();
                    break;
                case ActingType.TextNumber:
                    DoReverseTextNumberActing();
                    break;
            }
        }
        /// <summary>
        /// 运动状态，停止
        /// </summary>
        public void KillActing()
        {
            // The tween is found by the id that Do set. Passing false kills it without completing
            // it, so OnComplete does not run and OnStop is not raised.
            DOTween.Kill(this, false);
            // Reset by hand because the completion callback that normally clears the flag does not
            // run on a kill.
            TweenData.IsActing = false;
        }
        #region position
        /// <summary>
        /// 执行TweenPosition
        /// </summary>
        private void DoPositionActing()
        {
            // The offset and coefficient hooks let a subclass remap the authored positions. The
            // defaults leave them unchanged.
            var offset = GetPositionOffset();

            // Only x and y are remapped, z and w are passed through. For example a coefficient (2,
            // 1), an offset (10, 0) and From (1, 3) give (12, 3).
            var from = TweenData.From;
            var coefficient = GetPositionCoefficient();
            from.x = from.x * coefficient.x + offset.x;
            from.y = from.y * coefficient.y + offset.y;

            var to = TweenData.To;
            coefficient = GetPositionCoefficient();
            to.x = to.x * coefficient.x + offset.x;
            to.y = to.y * coefficient.y + offset.y;

            // False marks this as the forward run, so OnStart fires.
            PositionActing(from, to, false);
        }

        /// <summary>
        /// 执行反向TweenPosition
        /// </summary>
        private void DoReversePositionActing()
        {
            // The Vector2 cast drops z, which the steps below never read anyway.
            var offset = (Vector2)GetPositionOffset();

            var from = TweenData.From;
            var coefficient = GetPositionCoefficient();
            from.x = from.x * coefficient.x + offset.x;
            from.y = from.y * coefficient.y + offset.y;

            var to = TweenData.To;
            coefficient = GetPositionCoefficient();
            to.x = to.x * coefficient.x + offset.x;
            to.y = to.y * coefficient.y + offset.y;

            // Start and end are swapped and isReverse is true, so OnStart is not raised for the
            // reverse run. OnStop is still raised on completion by Do.
            PositionActing(to, from, true);
        }

        /// <summary>
        /// 位置的动画过程
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="isReverse"></param>
        private void PositionActing(Vector4 from, Vector4 to, bool isReverse)
        {
            // OnStart fires before the delay begins, not when movement starts.
            if (!isReverse && null != OnStart)
            {
                OnStart.Invoke();
            }

            // The lambda receives the duration already divided by TimeRate. Do then adds the
            // delay, loops and ease to the tweener it returns.
            Do((fromParam, toParam, duration) =>
            {
                // With IsDelayValue false, the object jumps to the start value at once, before any
                // delay. With true it keeps its current position until the tween begins.
                if (!TweenData.IsDelayValue)
                {
                    transform.localPosition = fromParam;
                }

                // The getter always returns the captured start, and the Vector4 values are written
                // to localPosition, which drops w.
                return DOTween.To(() => fromParam, (value) =>
                {
                    transform.localPosition = value;
                }, toParam, duration);
            }, from, to);
        }
        #endregion

        /// <summary>
        /// 执行位置动画
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DoPositionActing(GameObject gameObject, Vector3 from, Vector3 to, float time, Ease ease = Ease.Linear, float delayTime = 0, Action onStop = null, Action onTick = null)
        {
            // Returns null for a missing object, so callers must check the result before chaining
            // on it.
            if (null == gameObject)
            {
                LogManager.LogError("gameObject is invalid");
                return null;
            }

            // The start position is set even when no tween follows.
            gameObject.transform.localPosition = from;
            // If from equals to, no tween is made and onStop is never called.
            if (from == to)
            {
                return null;
            }
            // Untracked: there is no id, and IsActing does not change, so KillActing does not stop
            // this tween.
            return DOTween.To(() => from, (value) =>
            {
                gameObject.transform.localPosition = value;
                // onTick runs after every position write, so it sees the new position.
                if (null != onTick)
                {
                    onTick();
                }
            }, to, time)
                .SetDelay(delayTime)
                .SetLoops(1)
                .SetEase(ease)
                .OnComplete((() =>
                {
                    if (null != onStop)
                    {
                        onStop();
                    }
                }));
        }

        /// <summary>
        /// 执行数据动画
        /// </summary>
        public static TweenerCore<float, float, FloatOptions> DoValueActing(Action<float> action, float from, float to, float time, Ease ease = Ease.Linear, float delayTime = 0, Action onStop = null)
        {
            // Applies the start value right away, before any delay. The action must not be null,
            // since it is invoked directly here and again as the setter.
            action(from);

            return DOTween.To(() => from, action.Invoke, to, time)
                .SetDelay(delayTime)
                .SetLoops(1)
                .SetEase(ease)
                .OnComplete((() =>
                {
                    if (null != onStop)
                    {
                        onStop();
                    }
                })).SetUpdate(true);
        }

        /// <summary>
        /// 颜色动画
        /// </summary>
        /// <param name="image"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static DG.Tweening.Core.TweenerCore<Vector4, Vector4, VectorOptions> DoColor(Image image, Vector4 from, Vector4 to, float time)
        {
            // A bare tween with DOTween's defaults for ease and loops and no delay. The image is
            // not checked for null.
            return DOTween.To(() => from, (value) =>
            {
                // The Vector4 components are read as r, g, b, a in that order.
                image.color = new Color(value.x, value.y, value.z, value.w);
            }, to, time);
        }

        /// <summary>
        /// 执行匀减速的位置动画
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DoPositionActingWithConstantDeceleration(GameObject gameObject, Vector3 from, Vector3 to, float time, float delayTime = 0, Action onStop = null)
        {
            if (null == gameObject)
            {
                LogManager.LogError("gameObject is invalid");
                return null;
            }

            // As in DoPositionActing, the start is applied first and equal ends give null with no
            // onStop.
            gameObject.transform.localPosition = from;
            if (from == to)
            {
                return null;
            }
            // Starts at speed 2/time in units of the whole path per second. It slows by speed/time
            // per second, so it reaches 0 after time seconds. The area under that speed line is
            // 2/time * time / 2 = 1, which covers the full path.
            var speed = MathUtils.SafeDivideFloat(2, time);
            // For example time 2 gives a start speed of 1 and a deceleration of -0.5 per second.
            var acceleratedSpeed = -MathUtils.SafeDivideFloat(speed, time);
            var distance = 0.0f;
            // The value DOTween interpolates is ignored. Position comes from distance, which is
            // added up once per setter call with Time.deltaTime, so the result depends on one
            // setter call per frame.
            return DOTween.To(() => from, (value) =>
            {
                speed = speed + acceleratedSpeed * Time.deltaTime;
                distance = distance + speed * Time.deltaTime;
                // distance is the fraction of the path covered, with 0 at from and 1 at to.
                gameObject.transform.localPosition = from + distance * (to - from);
            }, to, time)
                .SetDelay(delayTime)
                .SetLoops(1)
                .SetEase(Ease.Linear)
                .OnComplete((() =>
                {
                    if (null != onStop)
                    {
                        onStop();
                    }
                }));
        }

        #region rect position
        /// <summary>
        /// 执行TweenPosition
        /// </summary>
        private void DoRectPositionActing()
        {
            // Same remapping of x and y as for localPosition, but applied to a RectTransform.
            var offset = GetPositionOffset();

            var from = TweenData.From;
            var coefficient = GetPositionCoefficient();
            from.x = from.x * coefficient.x + offset.x;
            from.y = from.y * coefficient.y + offset.y;

            var to = TweenData.To;
            coefficient = GetPositionCoefficient();
            to.x = to.x * coefficient.x + offset.x;
            to.y = to.y * coefficient.y + offset.y;

            RectPositionActing(from, to, false);
        }

        /// <summary>
        /// 执行反向TweenPosition
        /// </summary>
        private void DoReverseRectPositionActing()
        {
            var offset = GetPositionOffset();

            var from = TweenData.From;
            var coefficient = GetPositionCoefficient();
            from.x = from.x * coefficient.x + offset.x;
            from.y = from.y * coefficient.y + offset.y;

            var to = TweenData.To;
            coefficient = GetPositionCoefficient();
            to.x = to.x * coefficient.x + offset.x;
            to.y = to.y * coefficient.y + offset.y;

            // Swapped ends and no OnStart, as in the other reverse methods.
            RectPositionActing(to, from, true);
        }

        /// <summary>
        /// 位置的动画过程
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="isReverse"></param>
        private void RectPositionActing(Vector4 from, Vector4 to, bool isReverse)
        {
            // OnStart is raised before the RectTransform check, so it can fire even when no tween
            // starts.
            if (!isReverse && null != OnStart)
            {
                OnStart.Invoke();
            }
            // When the component is missing, nothing is tweened, IsActing stays false and OnStop
            // never fires.
            var rectTransform = transform.GetComponent<RectTransform>();
            if (null == rectTransform)
            {
                LogManager.LogError("Can't do alpha render because there is no RectTransform");
                return;
            }

            Do((fromParam, toParam, duration) =>
            {
                if (!TweenData.IsDelayValue)
                {
                    // anchoredPosition3D takes x, y and z from the vector, so the authored z is
                    // applied too.
                    rectTransform.anchoredPosition3D = fromParam;
                }

                return DOTween.To(() => fromParam, (value) =>
                {
                    rectTransform.anchoredPosition3D = value;
                }, toParam, duration);
            }, from, to);
        }
        #endregion

        #region linerender position
        /// <summary>
        /// 执行TweenPosition
        /// </summary>
        private void DoLineRendererPositionActing(bool isStart)
        {
            // Same remapping as the other position types. The result moves one end point of the
            // LineRenderer.
            var offset = GetPositionOffset();

            var from = TweenData.From;
            var coefficient = GetPositionCoefficient();
            from.x = from.x * coefficient.x + offset.x;
            from.y = from.y * coefficient.y + offset.y;

            var to = TweenData.To;
            coefficient = GetPositionCoefficient();
            to.x = to.x * coefficient.x + offset.x;
            to.y = to.y * coefficient.y + offset.y;

            LineRendererPositionActing(from, to, false, isStart);
        }

        /// <summary>
        /// 执行反向TweenPosition
        /// </summary>
        private void DoReverseLineRendererPositionActing(bool isStart)
        {
            var offset = (Vector2)GetPositionOffset();

            var from = TweenData.From;
            var coefficient = GetPositionCoefficient();
            from.x = from.x * coefficient.x + offset.x;
            from.y = from.y * coefficient.y + offset.y;

            var to = TweenData.To;
            coefficient = GetPositionCoefficient();
            to.x = to.x * coefficient.x + offset.x;
            to.y = to.y * coefficient.y + offset.y;

            LineRendererPositionActing(to, from, true, isStart);
        }

        /// <summary>
        /// 位置的动画过程
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="isReverse"></param>
        private void LineRendererPositionActing(Vector4 from, Vector4 to, bool isReverse, bool isStart)
        {
            // As in RectPositionActing, OnStart can fire even when the component turns out to be
            // missing.
            if (!isReverse && null != OnStart)
            {
                OnStart.Invoke();
            }
            var lineRenderer = transform.GetComponent<LineRenderer>();
            if (null == lineRenderer)
            {
                LogManager.LogError("Can't do alpha render because there is no RectTransform");
                return;
            }

            // The points are then read in the object's local space, in line with the local
            // positions used by the other position types.
            lineRenderer.useWorldSpace = false;

            Do((fromParam, toParam, duration) =>
            {
                if (!TweenData.IsDelayValue)
                {
                    // Index 0 is the first point when isStart is true, otherwise index 1.
                    lineRenderer.SetPosition(isStart ? 0 : 1, fromParam);
                }

                return DOTween.To(() => fromParam, (value) =>
                {
                    lineRenderer.SetPosition(isStart ? 0 : 1, value);
                }, toParam, duration);
            }, from, to);
        }
        #endregion

        #region scale
        /// <summary>
        /// 执行TweenScale
        /// </summary>
        private void DoScaleActing()
        {
            // The whole Vector4 is multiplied by the single coefficient from GetScaleCoefficient.
            var from = TweenData.From * GetScaleCoefficient();
            var to = TweenData.To * GetScaleCoefficient();

            ScaleActing(from, to, false);
        }
        /// <summary>
        /// 执行反向TweenScale
        /// </summary>
        private void DoReverseScaleActing()
        {
            var from = TweenData.From * GetScaleCoefficient();
            var to = TweenData.To * GetScaleCoefficient();

            // Swapped ends, no OnStart.
            ScaleActing(to, from, true);
        }

        /// <summary>
        /// 缩放的动画过程
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        private void ScaleActing(Vector4 from, Vector4 to, bool isReverse)
        {
            if (!isReverse && null != OnStart)
            {
                OnStart.Invoke();
            }

            Do((fromParam, toParam, duration) =>
            {
                if (!TweenData.IsDelayValue)
                {
                    // localScale takes x, y and z, and w is ignored.
                    transform.localScale = fromParam;
                }

                return DOTween.To(() => fromParam, (value) =>
                {
                    transform.localScale = value;
                }, toParam, duration);
            }, from, to);
        }
        #endregion

        #region rotation
        /// <summary>
        /// 执行TweenRotation
        /// </summary>
        private void DoRotationActing()
        {
            // Rotations get no coefficient or offset, and are used as authored.
            var from = TweenData.From;
            var to = TweenData.To;

            RotationActing(from, to, false);
        }

        /// <summary>
        /// 执行反向TweenRotation
        /// </summary>
        private void DoReverseRotationActing()
        {
            var from = TweenData.From;
            var to = TweenData.To;

            // Swapped ends, no OnStart.
            RotationActing(to, from, true);
        }

        /// <summary>
        /// 旋转的动画过程
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        private void RotationActing(Vector4 from, Vector4 to, bool isReverse)
        {
            if (!isReverse && null != OnStart)
            {
                OnStart.Invoke();
            }

            Do((fromParam, toParam, duration) =>
            {
                if (!TweenData.IsDelayValue)
                {
                    transform.localEulerAngles = fromParam;
                }

                // The Euler angles are interpolated one component at a time. For example 350 to 10
                // turns back through 180 rather than turning 20 degrees.
                return DOTween.To(() => fromParam, (value) =>
                {
                    transform.localEulerAngles = value;
                }, toParam, duration);
            }, from, to);
        }

        /// <summary>
        /// 执行旋转动画
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DoRotationActing(GameObject gameObject, Vector3 from, Vector3 to, float time, float delayTime = 0, TweenEvent onStop = null)
        {
            // Returns null for a missing object, like the other static helpers.
            if (null == gameObject)
            {
                LogManager.LogError("gameObject is invalid");
                return null;
            }

            gameObject.transform.localEulerAngles = from;
            // Equal ends give null after the start angles are set, and onStop is not raised.
            if (from == to)
            {
                return null;
            }
            // Always linear and untracked by id, so KillActing does not reach it.
            return DOTween.To(() => from, (value) =>
            {
                gameObject.transform.localEulerAngles = value;
            }, to, time)
                .SetDelay(delayTime)
                .SetLoops(1)
                .SetEase(Ease.Linear)
                .OnComplete((() =>
                {
                    if (null != onStop)
                    {
                        onStop.Invoke();
                    }
                }));
        }
        #endregion

        #region color
        /// <summary>
        /// 执行TweenColor
        /// </summary>
        private void DoColorActing()
        {
            // Used as authored, with rgba in x, y, z, w.
            var from = TweenData.From;
            var to = TweenData.To;

            ColorActing(from, to, false);
        }

        /// <summary>
        /// 执行反向TweenColor
        /// </summary>
        private void DoReverseColorActing()
        {
            var from = TweenData.From;
            var to = TweenData.To;

            // Swapped ends, no OnStart.
            ColorActing(to, from, true);
        }

        /// <summary>
        /// 颜色的动画过程
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        private void ColorActing(Vector4 from, Vector4 to, bool isReverse)
        {
            // OnStart fires before the targets are checked, so it can fire even when none is
            // found.
            if (!isReverse && null != OnStart)
            {
                OnStart.Invoke();
            }

            // Targets are tried in a fixed order: mesh or skinned renderer, then Image, then Text,
            // then CanvasGroup. The first one found is animated and the method returns.
            var modelRenderer = (Renderer)transform.GetComponent<MeshRenderer>() ?? transform.GetComponent<SkinnedMeshRenderer>();
            if (modelRenderer && modelRenderer.material)
            {
                Do((fromParam, toParam, duration) =>
                {
                    if (!TweenData.IsDelayValue)
                    {
                        // On a renderer material only the w component reaches SetMainColorAlpha.
                        // x, y and z are not used for this target.
                        modelRenderer.material.SetMainColorAlpha(fromParam.w);
                    }

                    return DOTween.To(() => fromParam, (value) =>
                    {
                        modelRenderer.material.SetMainColorAlpha(value.w);
                    }, toParam, duration);
                }, from, to);

                return;
            }

            var image = GetComponent<Image>();
            if (image)
            {
                Do((fromParam, toParam, duration) =>
                {
                    if (!TweenData.IsDelayValue)
                    {
                        // The implicit Vector4 to Color conversion maps x, y, z, w to r, g, b, a.
                        image.color = fromParam;
                    }

                    return DOTween.To(() => fromParam, (value) =>
                    {
                        image.color = new Color(value.x, value.y, value.z, value.w);
                    }, toParam, duration);
                }, from, to);

                return;
            }

            var text = GetComponent<Text>();
            if (text)
            {
                Do((fromParam, toParam, duration) =>
                {
                    if (!TweenData.IsDelayValue)
                    {
                        // Same channel mapping as for Image.
                        text.color = fromParam;
                    }

                    return DOTween.To(() => fromParam, (value) =>
                    {
                        text.color = new Color(value.x, value.y, value.z, value.w);
                    }, toParam, duration);
                }, from, to);

                return;
            }

            // The last fallback. It also uses only w, as the alpha of the whole group.
            var canvasGroup = gameObject.TouchComponent<CanvasGroup>();
            if (canvasGroup)
            {
                // If none of the four targets is found, Do is never called, so IsActing stays
                // false and OnStop never fires.
                Do((fromParam, toParam, duration) =>
                {
                    if (!TweenData.IsDelayValue)
                    {
                        canvasGroup.alpha = fromParam.w;
                    }

                    return DOTween.To(() => fromParam, (value) =>
                    {
                        canvasGroup.alpha = value.w;
                    }, toParam, duration);
                }, from, to);
            }
        }
        #endregion

        #region alpha
        /// <summary>
        /// 执行TweenAlpha
        /// </summary>
        private void DoAlphaActing()
        {
            // Alpha reuses the colour path. Before this runs, Init has already replaced the rgb of
            // From and To with the target's current colour, so in effect only w changes.
            var from = TweenData.From;
            var to = TweenData.To;

            ColorActing(from, to, false);
        }

        /// <summary>
        /// 执行反向TweenAlpha
        /// </summary>
        private void DoReverseAlphaActing()
        {
            var from = TweenData.From;
            var to = TweenData.To;

            // Swapped ends, no OnStart.
            ColorActing(to, from, true);
        }

        /// <summary>
        /// 透明度动画
        /// </summary>
        public static void GUIAlpha(bool isOut, RectTransform rectTransform, float time, float delayTime = 0, TweenEvent onStop = null)
        {
            // A static one-shot fade that PerformActing does not use.
            if (null == rectTransform)
            {
                LogManager.LogError("rect transform is invalid");
                return;
            }

            // The CanvasGroup is taken through TouchComponent. If that gives null, the fade is
            // logged and skipped.
            var canvasGroup = rectTransform.gameObject.TouchComponent<CanvasGroup>();
            if (null == canvasGroup)
            {
                LogManager.LogError("can't get canvas group of ", rectTransform.name);
                return;
            }

            // isOut true fades from 1 to 0, otherwise from 0 to 1, whatever the group's current
            // alpha is.
            float from = isOut ? 1 : 0;
            float to = isOut ? 0 : 1;
            // Nothing is written until the first update, so during the delay the group keeps its
            // old alpha. The tween is not returned, so the caller cannot chain on it or kill it
            // directly.
            DOTween.To(() => from, value =>
            {
                canvasGroup.alpha = value;
            }, to, time)
            .SetDelay(delayTime)
            .SetLoops(1)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                if (null != onStop)
                {
                    onStop.Invoke();
                }
            });
        }
        #endregion

        #region image fill
        /// <summary>
        /// 执行ImageFillActing
        /// </summary>
        private void DoImageFillActing()
        {
            // The fill uses only x, after multiplying by the scale coefficient.
            var from = TweenData.From * GetScaleCoefficient();
            var to = TweenData.To * GetScaleCoefficient();

            ImageFillActing(from, to, false);
        }
        /// <summary>
        /// 执行反向ImageFillActing
        /// </summary>
        private void DoReverseImageFillActing()
        {
            var from = TweenData.From * GetScaleCoefficient();
            var to = TweenData.To * GetScaleCoefficient();

            // Swapped ends, no OnStart.
            ImageFillActing(to, from, true);
        }

        /// <summary>
        /// 填充的动画过程
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        private void ImageFillActing(Vector4 from, Vector4 to, bool isReverse)
        {
            if (!isReverse && null != OnStart)
            {
                OnStart.Invoke();
            }

            // OnStart has already fired when this check fails.
            var image = GetComponent<Image>();
            if (null == image)
            {
                LogManager.LogError("Can't do alpha render because there is no Image");
                return;
            }

            Do((fromParam, toParam, duration) =>
            {
                if (!TweenData.IsDelayValue)
                {
                    // The value is assigned as given, for example x = 0.5 gives half fill with the
                    // coefficient at 1.
                    image.fillAmount = fromParam.x;
                }

                return DOTween.To(() => fromParam, (value) =>
                {
                    image.fillAmount = value.x;
                }, toParam, duration);
            }, from, to);
        }
        #endregion

        #region image Tiled
        /// <summary>
        /// 执行DoImageTiledActing
        /// </summary>
        private void DoImageTiledActing()
        {
            // Only x is used, as a multiple of the sprite's width.
            var from = TweenData.From * GetScaleCoefficient();
            var to = TweenData.To * GetScaleCoefficient();

            ImageTiledActing(from, to, false);
        }
        /// <summary>
        /// 执行反向DoImageTiledActing
        /// </summary>
        private void DoReverseImageTiledActing()
        {
            var from = TweenData.From * GetScaleCoefficient();
            var to = TweenData.To * GetScaleCoefficient();

            ImageTiledActing(to, from, true);
        }

        /// <summary>
        /// 平铺宽度的动画过程
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        private void ImageTiledActing(Vector4 from, Vector4 to, bool isReverse)
        {
            if (!isReverse && null != OnStart)
            {
                OnStart.Invoke();
            }

            // Both the Image and its sprite are needed. If either is missing, the method logs and
            // nothing is tweened.
            var image = GetComponent<Image>();
            if (null == image)
            {
                LogManager.LogError("Can't do alpha render because there is no Image");
                return;
            }
            // The sprite is captured once. A sprite swapped in during the tween does not change
            // the size.
            var sprite = image.sprite;
            if (null == sprite)
            {
                LogManager.LogError("sprite == null");
                return;
            }
            Do((fromParam, toParam, duration) =>
            {
                if (!TweenData.IsDelayValue)
                {
                    // Width is the sprite's pixel width times x, and height is always the sprite's
                    // height. For example a 32-pixel-wide sprite and x = 3 give a width of 96.
                    image.rectTransform.sizeDelta = new Vector2(sprite.rect.width * fromParam.x, sprite.rect.height);
                }

                return DOTween.To(() => fromParam, (value) =>
                {
                    image.rectTransform.sizeDelta = new Vector2(sprite.rect.width * value.x, sprite.rect.height);
                }, toParam, duration);
            }, from, to);
        }
        #endregion

        #region text time
        /// <summary>
        /// 执行DoTextNumberActing
        /// </summary>
        private void DoTextNumberActing()
        {
            // The text shows the x component after it is multiplied by the scale coefficient.
            var from = TweenData.From * GetScaleCoefficient();
            var to = TweenData.To * GetScaleCoefficient();

            TextNumberActing(from, to, false);
        }
        /// <summary>
        /// 执行反向DoTextNumberActing
        /// </summary>
        private void DoReverseTextNumberActing()
        {
            var from = TweenData.From * GetScaleCoefficient();
            var to = TweenData.To * GetScaleCoefficient();

            // Swapped ends, no OnStart, so the number counts back down.
            TextNumberActing(to, from, true);
        }

        /// <summary>
        /// 数字文本的动画过程
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        private void TextNumberActing(Vector4 from, Vector4 to, bool isReverse)
        {
            if (!isReverse && null != OnStart)
            {
                OnStart.Invoke();
            }

            var text = GetComponent<Text>();
            if (null == text)
            {
                LogManager.LogError("Can't do text number because there is no text");
                return;
            }
            Do((fromParam, toParam, duration) =>
            {
                if (!TweenData.IsDelayValue)
                {
                    // The cast truncates toward zero, for example 12.9 shows "12" and -0.5 shows
                    // "0". The invariant culture keeps the digits the same in every locale.
                    text.text = ((int)fromParam.x).ToString(CultureInfo.InvariantCulture);
                }

                return DOTween.To(() => fromParam, (value) =>
                {
                    // The text is rewritten on every update, even when the whole number has not
                    // changed.
                    text.text = ((int)value.x).ToString(CultureInfo.InvariantCulture);
                }, toParam, duration);
            }, from, to);
        }
        #endregion

        #endregion

        #region [Private Methods]
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Only Alpha does any work here. The other listed types and any unlisted ones leave
            // TweenData as it is.
            switch (ActingType)
            {
                case ActingType.Position:
                    break;
                case ActingType.RectPosition:
                    break;
                case ActingType.Scale:
                    break;
                case ActingType.Rotation:
                    break;
                case ActingType.Color:
                    break;
                case ActingType.Alpha:
                    // White is used when there is neither an Image nor a renderer material.
                    var color = Color.white;
                    var image = GetComponent<Image>();
                    if (image)
                    {
                        color = image.color;
                    }
                    // When both exist, the renderer's main colour is checked second and wins over
                    // the Image colour.
                    var modelRenderer = (Renderer)transform.GetComponent<MeshRenderer>() ?? transform.GetComponent<SkinnedMeshRenderer>();
                    if (modelRenderer && modelRenderer.material)
                    {
                        color = modelRenderer.material.GetMainColor();
                    }

                    // Copies the target's rgb into both ends and keeps each end's own w, so the
                    // later tween changes only alpha.
                    TweenData.From.Set(color.r, color.g, color.b, TweenData.From.w);
                    TweenData.To.Set(color.r, color.g, color.b, TweenData.To.w);
                    break;
                case ActingType.ImageFill:
                    break;

            }
        }

        /// <summary>
        /// 执行更改Tweener
        /// </summary>
        /// <param name="doFunc"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        private void Do(Func<Vector4, Vector4, float, Tweener> doFunc, Vector4 from, Vector4 to)
        {
            // Set before the tweener is built, so the guards in PerformActing and
            // PerformReverseActing block any further call from here on.
            TweenData.IsActing = true;
            // The duration and delay are the TimeRate-scaled values from PerformActing or
            // PerformReverseActing, so one of them must run first.
            doFunc(from, to, TweenDataTime)
                .SetDelay(TweenDataDelayTime)
                .SetLoops(LoopCount, TweenData.LoopType)
                .SetEase(TweenData.DoTweenType)
                .OnComplete(() =>
                {
                    // OnComplete only runs when the tween finishes on its own. With endless loops
                    // (LoopCount -1) it never does, and only KillActing clears the flag.
                    TweenData.IsActing = false;
                    if (null != OnStop)
                    {
                        OnStop.Invoke();
                    }
                })
                .SetUpdate(TweenData.IsShieldTimeScale)
                .SetId(this);
        }
        /// <summary>
        /// 获取动画缩放系数
        /// </summary>
        protected virtual float GetScaleCoefficient()
        {
            // Multiplies the whole vector in Scale, ImageFill, ImageTiled and TextNumber. The
            // default 1 leaves the values as authored.
            return 1;
        }

        /// <summary>
        /// 获取动画位置系数
        /// </summary>
        protected virtual Vector2 GetPositionCoefficient()
        {
            // Multiplies only x and y in the three position types. The default leaves them
            // unchanged.
            return Vector2.one;
        }

        /// <summary>
        /// 获取动画位置偏移
        /// </summary>
        /// <returns></returns>
        protected virtual Vector3 GetPositionOffset()
        {
            // Added to x and y after the coefficient in the three position types. The default zero
            // adds nothing.
            return Vector3.zero;
        }
        #endregion
    }
}
