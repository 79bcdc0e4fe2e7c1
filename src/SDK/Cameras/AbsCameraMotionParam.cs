/*
 * Scalar motion curves for camera animation. Each subclass turns a start value, an end value and a
 * duration into a velocity rule, then integrates that rule in equal sub-steps. The base Init must
 * run first because subclasses derive their speeds from Distance. Tick splits one frame's delta
 * time into sub-steps and advances CurrentValue, whose setter keeps the value from passing
 * EndValue. IsMoveEnd reports true once the accumulated time exceeds the duration.
 */
using System;

namespace com.bribevex.SDK.Cameras
{
    #region 物理方法

    /// <summary>
    /// 匀速直线运动
    /// </summary>
    public class UniformMotion : AbsCameraMotionParam
    {
        private float _speed;

        public override void Init(float startValue, float endValue, float moveTime)
        {
            base.Init(startValue, endValue, moveTime);
            // Constant speed that covers Distance in _moveTime; for example, 0 to 10 over 2 s
            // gives 5 units per second.
            _speed = Distance / _moveTime;
            _doTime = 0;
        }

        public override void Tick(float deltaTime, int excuteCountPerFrame)
        {
            // The frame is cut into excuteCountPerFrame equal sub-steps; Tick(0.1, 2) at speed 5
            // runs two steps of 0.05 s and adds 0.5 in total.
            var rT = Common.MathUtils.SafeDivideFloat(deltaTime, excuteCountPerFrame);

            for (var i = excuteCountPerFrame - 1; i >= 0; i--)
            {
                _doTime += rT;
                CurrentValue += _speed * rT;
            }
        }
    }

    /// <summary>
    /// 匀减速直线运动
    /// </summary>
    public class UniformRetardedMotion : AbsCameraMotionParam
    {
        // 初速度
        private float _initialSpeed;
        // 加速度
        private float _acceleratedSpeed;

        public override void Init(float startValue, float endValue, float moveTime)
        {
            base.Init(startValue, endValue, moveTime);
            // Linear deceleration to zero at _moveTime: with v0 = 2D/T the average speed v0/2
            // covers D, so D = 10 and T = 2 give v0 = 10 and a deceleration of 5.
            _initialSpeed = 2 * Distance / _moveTime;
            _acceleratedSpeed = _initialSpeed / _moveTime;
            _doTime = 0;
        }

        public override void Tick(float deltaTime, int excuteCountPerFrame)
        {
            var rT = Common.MathUtils.SafeDivideFloat(deltaTime, excuteCountPerFrame);

            for (var i = excuteCountPerFrame - 1; i >= 0; i--)
            {
                _doTime += rT;
                // Velocity is taken after _doTime advances, at the end of each sub-step, so the
                // summed displacement runs slightly below the exact decelerating curve.
                CurrentValue += (_initialSpeed - _doTime * _acceleratedSpeed) * rT;
            }
        }
    }

    /// <summary>
    /// 匀加速直线运动
    /// </summary>
    public class UniformAccelerationMotion : AbsCameraMotionParam
    {
        // 初速度
        private float _initialSpeed;
        // 加速度
        private float _acceleratedSpeed;

        public override void Init(float startValue, float endValue, float moveTime)
        {
            base.Init(startValue, endValue, moveTime);
            _initialSpeed = 0;
            // Starting from rest, D = a*T²/2 gives a = 2D/T²; D = 10 and T = 2 give 5, and the
            // speed reaches 10 at T.
            _acceleratedSpeed =  2 * Distance / UnityEngine.Mathf.Pow(_moveTime, 2);
            _doTime = 0;
        }

        public override void Tick(float deltaTime, int excuteCountPerFrame)
        {
            var rT = Common.MathUtils.SafeDivideFloat(deltaTime, excuteCountPerFrame);

            for (var i = excuteCountPerFrame - 1; i >= 0; i--)
            {
                _doTime += rT;
                // Speed is raised before it is applied, so each sub-step uses its end speed and
                // slightly overshoots the exact curve; the CurrentValue setter caps the result at
                // EndValue.
                _initialSpeed += _acceleratedSpeed * rT;
                CurrentValue += _initialSpeed * rT;
            }
        }
    }

    #endregion

    public abstract class AbsCameraMotionParam
    {
        /// <summary>
        /// 位移
        /// </summary>
        public float Distance { get { return EndValue - StartValue; } }
        /// <summary>
        /// 开始值
        /// </summary>
        public float StartValue { get; private set; }
        /// <summary>
        /// 结束值
        /// </summary>
        public float EndValue { get; private set; }

        private float _currentValue;
        /// <summary>
        /// 当前值
        /// </summary>
        public float CurrentValue
        {
            get { return _currentValue; }
            protected set
            {
                _currentValue = value;
                // 归一检测
                _currentValue = Distance < 0 ? Math.Max(_currentValue, EndValue) : Math.Min(_currentValue, EndValue);
            }
        }

        /// <summary>
        /// 移动所需时间(s)
        /// </summary>
        protected float _moveTime;
        /// <summary>
        /// 已经运动的时间(s)
        /// </summary>
        protected float _doTime;


        /// <summary>
        /// The test is strictly greater, so if the sub-steps land exactly on _moveTime, one more
        /// Tick is needed before the motion reports finished.
        /// </summary>
        public bool IsMoveEnd { get { return _doTime > _moveTime; } }


        public virtual void Init(float startValue, float endValue, float moveTime)
        {
            StartValue = startValue;
            EndValue = endValue;
            // Assigned after EndValue so the setter's clamp compares against the new target and
            // not the previous one.
            CurrentValue = startValue;
            _moveTime = moveTime;
            _doTime = 0;
        }

        public virtual void Tick(float deltaTime, int excuteCountPerFrame)
        {

        }
    }
}
