/*
 * Runs a repeating show and hide cycle with Unity's Invoke. After a start delay, Show plays the
 * tween forward and schedules Hide after a random time in the show range. Hide plays it in reverse
 * and schedules Show after a random time in the hide range, so the two keep scheduling each other
 * until CancelInvoke. With auto on, enabling the object starts the cycle and disabling it cancels.
 * With auto off, callers drive the cycle through Start and Stop.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using com.bribevex.Common;

namespace com.bribevex.SDK.UI
{
    public class QiPao : MonoBehaviour
    {
        /// <summary>
        /// 自动开启
        /// </summary>
        [SerializeField]
        bool _isAuto;

        /// <summary>
        /// 起始动画完成延迟后开始
        /// </summary>
        [SerializeField]
        float _delayTime = 3f;

        /// <summary>
        /// 弹出动画
        /// </summary>
        [SerializeField]
        Tween _tween;

        /// <summary>
        /// 气泡显示时间范围
        /// </summary>
        [SerializeField]
        float _showMinTime = 3f;
        [SerializeField]
        float _showMaxTime = 5f;

        /// <summary>
        /// 气泡隐藏时间范围
        /// </summary>
        [SerializeField]
        float _hideMinTime = 2f;
        [SerializeField]
        float _hideMaxTime = 4f;

        /// <summary>
        /// 文本显示
        /// </summary>
        [SerializeField]
        Text _content;

        /// <summary>
        /// 气泡开始调用动作
        /// </summary>
        Action _startAction;

        /// <summary>
        /// 气泡隐藏调用动作
        /// </summary>
        Action _endAction;

        /// <summary>
        /// 使用枚举的方式读取值
        /// </summary>
        [SerializeField]
        bool _isUseEnum = true;

        /// <summary>
        /// Start 是否已被调用过（第一次调用可能来自 Unity 的消息）
        /// </summary>
        bool _isStartCalled;

        /// <summary>
        /// OnEnable runs before Unity's Start message, so with auto on the first Start call comes
        /// from here and sets the flag.
        /// </summary>
        void OnEnable()
        {
            if (!_isAuto)
            {
                return;
            }
            Start();
        }

        public void Start()
        {
            // The first call may be Unity's own Start message, which only starts the cycle when auto is on.
            if (!_isStartCalled)
            {
                _isStartCalled = true;
                if (!_isAuto)
                {
                    return;
                }
            }
            // A call while Show or Hide is still pending goes through Stop first. That resets the
            // tween and restarts the delay, so two chains never run side by side.
            if (IsInvoking())
            {
                Stop();
            }
            // Invoke finds methods by name, so renaming Show or Hide means changing these strings
            // too.
            Invoke("Show", _delayTime);
        }

        void Show()
        {
            if (_startAction != null)
            {
                _startAction();
            }
            _tween.PerformActing();
            // The float Random.Range includes both ends, so with the defaults the popup stays
            // visible for 3 to 5 seconds.
            float time = UnityEngine.Random.Range(_showMinTime, _showMaxTime);
            Invoke("Hide", time);
        }

        void Hide()
        {
            if (_endAction != null)
            {
                _endAction();
            }
            _tween.PerformReverseActing();
            float time = UnityEngine.Random.Range(_hideMinTime, _hideMaxTime);
            Invoke("Show", time);
        }

        public void Stop()
        {
            CancelInvoke();
            // Puts the tween target's scale back to TweenData.From before killing the tween.
            // Without this, a popup stopped mid-animation would stay partly scaled.
            this._tween.GetComponent<RectTransform>().localScale = _tween.TweenData.From;
            _tween.KillActing();
            _startAction = null;
            _endAction = null;
        }

        /// <summary>
        /// With auto off, disabling leaves any scheduled Show or Hide in place. With auto on, they
        /// are cancelled and the next OnEnable starts a fresh cycle.
        /// </summary>
        void OnDisable()
        {
            if (!_isAuto)
            {
                return;
            }
            CancelInvoke();
        }
    }
}
