/*
 * Drives the client's on-screen debug tools. On Awake it attaches the log, setting and frame-rate
 * components and enables them in debug builds. Each frame, while the client config allows
 * debugging, it watches for a two-finger tap gesture that toggles them. SetDebugActive switches
 * all three components together and ANDs the request with the config flag, so a true request still
 * leaves them off when debugging is disabled in config.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// Debug类，运行于MonoBehavior，管理客户端Debug的行为。添加相应脚本控制DEBUG信息的显示
    /// </summary>
    public class ClientDebug : MonoBehaviour
    {
        private bool _debugDisplayState = false;

        private int _clickCount = 0;
        private float _startTime = 0f;
        
        /// <summary>
        /// 控制DEBUG类的开启/关闭
        /// </summary>
        public void SetDebugActive(bool bActive)
        {
            //是否启用Debug配置
            bool valid = ManagerMediator.ConfigManager.ClientConfig.IsEnableDebug && bActive;
            //同时设置三个debug相关的组件
            var toggle = gameObject.GetComponent<DebugSetting>();
            if (toggle != null) toggle.enabled = valid;

            var console = gameObject.GetComponent<ShowLog>();
            if (console != null) console.enabled = valid;

            var wfps = gameObject.GetComponent<WFPS>();
            if (wfps != null) wfps.enabled = valid;
        }

        /// <summary>
		/// 生成debug对象后 将debug需要的脚本都挂载上去
		/// </summary>
		private void Awake()
        {
            //debug版本默认显示
            _debugDisplayState = Debug.isDebugBuild;
            gameObject.AddComponent<ShowLog>();
            gameObject.AddComponent<DebugSetting>();
            gameObject.AddComponent<WFPS>();
            SetDebugActive(_debugDisplayState);
        }

		private void Update()
        {
            if (ManagerMediator.ConfigManager.ClientConfig.IsEnableDebug)
            {
                ContinueClick();
            }
        }

		/// <summary>
		///  双指连续点击 用于切换debug数据的显示
		/// </summary>
		private void ContinueClick()
        {
            // A tap counts only in a frame where the primary button is released while exactly two
            // touches are down.
            if (!Input.GetMouseButtonUp(0)) return;
            if (Input.touchCount != 2) return;

            if (_clickCount == 0)
            {
                _startTime = Time.realtimeSinceStartup;
            }

            // This branch runs on the next tap after ten counted taps, with no time check: ten
            // taps within 4 s of the first, then an eleventh at any time, toggles. Setting
            // _startTime to 0 makes the else branch below clear the count as well.
            if (_clickCount >= 10)
            {
                _startTime = 0;
                _clickCount = 0;
                _debugDisplayState = !_debugDisplayState;
                SetDebugActive(_debugDisplayState);
            }

            // A tap outside the 4-second window clears the count without being counted, so the
            // next tap starts a new window.
            if (_startTime > 0 && Time.realtimeSinceStartup <= _startTime + 4.0f)
            {
                ++_clickCount;
            }
            else
            {
                _clickCount = 0;
            }
        }
    }
}
