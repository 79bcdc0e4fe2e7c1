/*
 * While IsShake is on, adds a curve-driven offset to the local position in LateUpdate. The
 * unshaken position is kept separately, so other movement of the transform is kept. Start runs
 * from Awake unless ContextEntranceUtils.Entrance is 0; it resets time and records the base
 * position, and Stop restores that position. Load copies the shake settings from another helper.
 */
using UnityEngine.Events;

using UnityEngine; 

namespace com.bribevex.SDK
{
    public class TransformShakeHelper : MonoBehaviour
    {
        public bool IsShake = false;
        [SerializeField]
        private float _processTime;
        [SerializeField]
        private Vector3 _directionStrength;
        [SerializeField]
        private float _speed;
        [SerializeField]
        private AnimationCurve _curve;

        [SerializeField]
        private Vector3 _shakeOffsetPosition = Vector3.zero;
        [SerializeField]
        private Vector3 _positionWithoutShakeOffset = Vector3.zero;

        void Awake()
        {
            // 自动调用一次
            if (0 == ContextEntranceUtils.Entrance)
            {// 要求是在外部控制调用
                return;
            }
            Start();
        }

        void LateUpdate()
        {
            // 更新颤抖
            if (!IsShake || null == _curve)
            {
                return;
            }

            // Removing last frame's offset gives back the base position, including any movement
            // made to the transform since then.
            _positionWithoutShakeOffset = transform.localPosition - _shakeOffsetPosition;
            _processTime += Time.deltaTime;
            // Example: strength (0,0.5,0) and speed 10. After 0.1 s the curve is read at 1.0; a
            // curve value of 0.4 gives an offset of (0,0.2,0).
            _shakeOffsetPosition = _directionStrength * _curve.Evaluate(_processTime * _speed);
            transform.localPosition = _positionWithoutShakeOffset + _shakeOffsetPosition;
        }

        /// <summary>
        /// 启动
        /// </summary>
        public void Start()
        {
            IsShake = true;
            _processTime = 0;
            _shakeOffsetPosition = Vector3.zero;

            // 记录下未偏移之前的位置
            _positionWithoutShakeOffset = transform.localPosition;
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            // Without a curve no offset was ever applied, so there is nothing to undo, and IsShake
            // is left unchanged.
            if (!IsShake || null == _curve)
            {
                return;
            }
            IsShake = false;

            // 回归震动之前的位置
            transform.localPosition = _positionWithoutShakeOffset;
        }

        public void Load(TransformShakeHelper helper)
        {
            // 加载数值

            _directionStrength = helper._directionStrength;
            _speed = helper._speed;

            _curve = null;
            if (null != helper._curve)
            {
                // The curve is built from the source curve's keys, so later edits to the source
                // helper's curve do not change this one.
                _curve = new AnimationCurve(helper._curve.keys)
                    {
                        preWrapMode = helper._curve.preWrapMode,
                        postWrapMode = helper._curve.postWrapMode
                    };
            }
        }
    }
}
