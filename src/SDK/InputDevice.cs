/*
 * Reads touch and keyboard input once per frame and turns it into swipe, zoom, click-raycast and
 * escape signals. Update runs the swipe, zoom and raycast ticks first, and only then records the
 * press-start and last-click times, so each tick sees timestamps from earlier frames. A single
 * touch that lifts quickly, near its start point and not too soon after the previous click counts
 * as a click. Once it has been held past the same time threshold it becomes a drag, which drives
 * the swipe begin, move and end signals. Two touches stop dragging and feed a log-scale zoom
 * factor.
 */
using System;
using UnityEngine;
using strange.extensions.signal.impl;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    [DefaultExecutionOrder(1000)] // 该类中的方法，无论如何都要第执行
    public sealed partial class InputDevice : UnitySingletonPersistent<InputDevice>
    {
        public Signal OnSwipeBeginSignal = new Signal();            // 手指开始滑动信号
        public Signal OnSwipeSignal = new Signal();                 // 手指发生滑动信号
        public Signal OnSwipeEndSignal = new Signal();              // 手指结束滑动信号
        public Vector2 DeltaPosition { get; private set; }          // 每帧移动的距离    // 滑动增量
        public Vector2 MoveVelocity { get; private set; }           // 每时每刻的速度
        public Signal<float, Vector2> OnZoomSignal = new Signal<float, Vector2>(); // 缩放信号
        public Signal<bool> MapMoveSignal = new Signal<bool>();        
        public Signal<Vector2, TouchPhase> MapTouchMoveSignal = new Signal<Vector2, TouchPhase>();
        public Signal OnEscapeSignal = new Signal();                // ESC退出
        /// <summary>
        /// Whether the previous frame was a drag. The change between this value and IsDrag produces
        /// the begin and end swipe signals.
        /// </summary>
        private bool _lastIsDrag = false;
        /// <summary>
        /// Run time of the last TouchPhase.Began frame, read by IsClicked and IsDrag.
        /// </summary>
        private float _downStartTimeInSeconds;
        /// <summary>
        /// Set in Update after each click and read by IsClicked to apply MinClickInterval.
        /// </summary>
        private float _lastClickTimeInSeconds;
        /// <summary>
        /// Screen position at press start, compared with the lift point in IsClicked.
        /// </summary>
        private Vector3 _lastDownPosition;
        /// <summary>
        /// Updated only while dragging, so the first frame of a drag measures DeltaPosition from
        /// where the previous drag ended.
        /// </summary>
        private Vector2 _lastPosition;

        public float dz;//两点触摸缩放系数
        public Vector2 oldPos1, oldPos2;//旧交点
        public Vector2 center;//两点中心位置


        void Update()
        {
            // Any exception from the ticks or from signal listeners is logged here rather than
            // thrown out of Update.
            try
            {
                float deltaTimeInSecond = Time.deltaTime;
                TickSwipe(deltaTimeInSecond);
                TickZoom(deltaTimeInSecond);
                TickPhysicsRaycast(deltaTimeInSecond);

                // 记录累计按下时间
                var curRunTimeInSeconds = ManagerMediator.SystemTimeManager.GetCurrentRunTimeBySeconds();
                // On the Began frame IsDrag is already false because of its !IsDown check, so
                // resetting the clock here only affects later frames.
                if (IsDown())
                {
                    _downStartTimeInSeconds = curRunTimeInSeconds;
                    _lastDownPosition = ScreenPosition();
                }

                // 记录上次点击时间
                if (IsClicked())
                {
                    // IsClicked gives the same answer here as in TickPhysicsRaycast earlier this
                    // frame, because _lastClickTimeInSeconds only changes on this line.
                    _lastClickTimeInSeconds = curRunTimeInSeconds;
                }
                else if (IsEscape())
                {// 退出游戏
                    // Escape is checked only on frames without a click, because of the else-if.
                    OnEscapeSignal.Dispatch();
                }
            }
            catch (Exception e)
            {
                LogManager.LogException(e);
            }
        }

        private void TickSwipe(float deltaTimeInSecond)
        {
            bool isDrag = IsDrag();
            if (!isDrag)
            {
                if (_lastIsDrag)
                {
                    OnSwipeEndSignal.Dispatch();
                }
                _lastIsDrag = false;
                DeltaPosition = Vector2.zero;
                MoveVelocity = Vector2.zero;
                return;
            }

            Vector2 nowPosition = ScreenPosition();
            // Example: the previous position is (100,200) and the current one is (130,200).
            // DeltaPosition is (30,0), and with a 0.02 s frame MoveVelocity is (1500,0).
            DeltaPosition = nowPosition - _lastPosition;
            _lastPosition = nowPosition;
            // When the frame time is zero, MoveVelocity keeps its value from the previous frame.
            if (deltaTimeInSecond > 0)
            {
                MoveVelocity = DeltaPosition / deltaTimeInSecond;
            }

            // The first drag frame sends only the begin signal. Later drag frames send the move
            // signal only when DeltaPosition is nonzero.
            if (!_lastIsDrag)
            {
                OnSwipeBeginSignal.Dispatch();
            }
            else if (IsMove())
            {
                OnSwipeSignal.Dispatch();
            }
            _lastIsDrag = true;
        }

        /// <summary>
        /// Any touch count other than two resets dz, so a zoom left over from before does not go on being sent.
        /// </summary>
        private void TickZoom(float deltaTimeInSecond)
        {
            //缩放
           if (Input.touchCount != 2)
            {
                dz = 0;
            }

            if (Input.touchCount == 2)
            {
                Vector2 touchPos1 = Input.GetTouch(0).position;
                Vector2 touchPos2 = Input.GetTouch(1).position;
                // When both fingers have ended, or both have been cancelled, only the positions
                // and center are stored. dz keeps its value from the last frame and is still
                // dispatched below.
                if ((Input.GetTouch(0).phase == TouchPhase.Ended && Input.GetTouch(1).phase == TouchPhase.Ended)
                    || (Input.GetTouch(0).phase == TouchPhase.Canceled && Input.GetTouch(1).phase == TouchPhase.Canceled))
                {
                    oldPos1 = touchPos1;
                    oldPos2 = touchPos2;
                   
                    center = (oldPos1 + oldPos2)/2;
                    return;
                }
                Vector2 tempPos1 = touchPos1 - touchPos2;
                // tempPos1 is the current vector between the two fingers. Subtracting the
                // difference of their frame deltas gives the same vector as it was one frame
                // earlier.
                Vector2 tempPos2 = tempPos1 - (Input.GetTouch(0).deltaPosition - Input.GetTouch(1).deltaPosition);
                float scale = MathUtils.SafeDivideFloat(tempPos2.magnitude, tempPos1.magnitude);
                // scale is the previous distance divided by the current one, so dz =
                // ln(current/previous). Fingers spreading from 100 to 110 pixels give about
                // +0.095; pinching gives a negative value.
                dz = -Mathf.Log(scale);
                oldPos1 = touchPos1;
                oldPos2 = touchPos2;
                center = (oldPos1 + oldPos2) / 2;
            }
            // dz is cleared whenever the touch count is not two, so it is not sent again
            // after the fingers lift.
            if (MathUtils.IsEqual(dz, 0f))
            {
                return;
            }
            OnZoomSignal.Dispatch(dz, center);
        }

        private void TickPhysicsRaycast(float deltaTimeInSecond)
        {
            // 检测点击射线
            if (!IsClicked())
            {
                return;
            }

            // Only the nearest collider on the ray is considered. If it is not tagged
            // ColliderTrigger, or has no PhysicsRaycastHitHelper, nothing further along the ray is
            // tried.
            var ray = ManagerMediator.SceneCamera.ScreenPointToRay(ScreenPosition());
            RaycastHit hit;
            if (!Physics.Raycast(ray, out hit) || 0 != string.Compare(hit.collider.tag, Tag.ColliderTrigger.ToString(), StringComparison.Ordinal))
            {
                return;
            }
            var hitHelper = hit.collider.GetComponent<PhysicsRaycastHitHelper>();
            if (null == hitHelper)
            {
                return;
            }
            hitHelper.OnClick();
        }

        // @Brief 当前按下的点
        public Vector2 GetPosition()
        {
            // This and ScreenPosition both return Vector2.zero unless exactly one touch is down.
            if (Input.touchCount == 1)
            {
                return Input.GetTouch(0).position;
            }
            return Vector2.zero;
        }

        // @Brief 是否按下
        public bool IsPress()
        {
            // Every phase except Canceled counts as pressed, including the Began and Ended frames.
            if (Input.touchCount == 1)
            {
                return Input.GetTouch(0).phase != TouchPhase.Canceled;
            }
            return false;
        }

        public bool IsDown()
        {
            return
                Input.touchCount == 1 &&
                Input.GetTouch(0).phase == TouchPhase.Began;
        }

        public bool IsUp()
        {
            if (Input.touchCount == 1)
            {
                return Input.GetTouch(0).phase == TouchPhase.Ended;
            }
            return false;
        }

        //双指触碰有点阻碍
        public bool IsClicked()
        {
            //根据时间和距离判断
            var curRunTimeInSeconds = ManagerMediator.SystemTimeManager.GetCurrentRunTimeBySeconds();
            // Checked on the lift frame. The distance threshold is compared with the squared
            // distance. Example with MinClickInterval 0.3, ClickSwipeTimeSensitivity 0.2 and
            // distance 100: a press at 5.0 s lifted at 5.15 s, 8 pixels away (64 < 100), with the
            // last click at 4.5 s, is a click.
            return
                IsUp() && // 抬起
                curRunTimeInSeconds - _lastClickTimeInSeconds > ManagerMediator.ConfigManager.ClientConfig.MinClickInterval && // 证明快速点击，响应一次
                curRunTimeInSeconds - _downStartTimeInSeconds < ManagerMediator.ConfigManager.ClientConfig.ClickSwipeTimeSensitivity && // 点击时间
                (ScreenPosition() - (Vector2)_lastDownPosition).sqrMagnitude < ManagerMediator.ConfigManager.ClientConfig.ClickSwipeDistanceSensitivity; // 点击目标偏移
        }

        public bool IsZoom()
        {
            return 2 == Input.touchCount;
        }

        public bool IsDrag()
        {
            // ClickSwipeTimeSensitivity separates clicks from drags: a press held shorter can
            // click, and one held at least that long drags. Because IsPress includes Ended, a
            // drag's lift frame still counts as a drag, and the end signal comes on the next
            // frame.
            return
                IsPress() &&
                !IsDown() &&
                ManagerMediator.SystemTimeManager.GetCurrentRunTimeBySeconds() - _downStartTimeInSeconds >= ManagerMediator.ConfigManager.ClientConfig.ClickSwipeTimeSensitivity && // 打开拖动
                !IsZoom(); // 不处于缩放状态
        }

        public bool IsMove()
        {
            // Called inside TickSwipe after DeltaPosition has been set for this frame.
            return IsDrag() && !VectorHelper.IsEqual(DeltaPosition, Vector2.zero);
        }

        public bool IsEscape()
        {
            // True only on the frame the Escape key is released.
            return Input.GetKeyUp(KeyCode.Escape);
        }

        public Vector2 ScreenPosition()
        {
            if (Input.touchCount == 1)
            {
                return Input.GetTouch(0).position;
            }
            return Vector2.zero;
        }

        public Vector2 GUIPosition() // GUI 坐标系
        {
            return UIUtils.ScreenToGUIPoint(ScreenPosition());
        }

        enum MOUSE_BUTTON
        {
            Left = 0,
            Right,
            Mid,
        };   
    }
}
