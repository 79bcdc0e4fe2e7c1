/*
 * Measures and displays frame rate and memory use. Update averages per-frame rates over one-second
 * windows, publishes the result as FPS and sends it to LogManager. OnGUI draws FPS, resolution and
 * Profiler memory figures pushed to the bottom of the area. Start must run before the first window
 * is timed.
 */
using UnityEngine;
using UnityEngine.Profiling;

namespace com.bribevex.Common
{
    public class WFPS : MonoBehaviour
    {
        private const float RefreshInterval = 1F; // 采样刷新时间
        /// <summary>
        /// Set to whichever instance ran Start last.
        /// </summary>
        public static WFPS instance;

        private float _accum; // FPS accumulated over the interval

        private int _frameCount; // Frames drawn over the interval

        public float FPS { get; private set; } // The current FPS

        private float _nextRefreshLeftTimeInSeconds;  // 下一次更新剩余时间（秒）

        // Use this for initialization
        private void Start()
        {
            instance = this;
            _nextRefreshLeftTimeInSeconds = RefreshInterval;
        }

        // Update is called once per frame
        private void Update()
        {
            var dt = Time.deltaTime; // 上一帧时间
            //dt实际就是上一帧与当前帧的时间间隔
            _nextRefreshLeftTimeInSeconds -= dt;

            // Adds each frame's rate scaled by timeScale. At timeScale 1 with 0.02 s frames, each
            // frame adds 50, so after about 50 frames FPS comes out as 50.
            _accum += Time.timeScale / Time.deltaTime;
            ++_frameCount;
            if (_nextRefreshLeftTimeInSeconds <= 0)
            {
                FPS = (_accum / _frameCount);
                Singleton<LogManager>.Instance.AddFPSData(FPS);
                // Restarting at the full interval discards any overshoot past zero, so a window
                // can last slightly more than a second.
                _nextRefreshLeftTimeInSeconds = RefreshInterval;
                _accum = 0.0F;
                _frameCount = 0;
            }
        }

        private void OnGUI()
        {
            GUILayout.BeginArea(new Rect(0, 0, ManagerMediator.ConfigManager.ClientConfig.DatumResolution.x, Screen.height));
            GUILayout.FlexibleSpace();
            // Above 28 shows green, above 20 up to 28 shows yellow, and 20 or below shows red.
            if (FPS > 28)
            {
                GUI.color = Color.green;
            }
            else if (FPS > 20)
            {
                GUI.color = Color.yellow;
            }
            else
            {
                GUI.color = Color.red;
            }
            GUILayout.Label(StringUtils.LinkText("FPS:", FPS.ToString("f2")));
            GUI.color = Color.green;
            GUILayout.Label(StringUtils.LinkText("Resolution:", ManagerMediator.ScreenDevice.CurrentResolution.x, "*", ManagerMediator.ScreenDevice.CurrentResolution.y, " Scale:", ManagerMediator.ScreenDevice.ScreenScale));
            GUI.color = Color.green;
            GUILayout.Label(GetMemoryInfo());
            GUILayout.EndArea();
            // Resets the tint so that later IMGUI drawing is not colored.
            GUI.color = Color.white;
        }

        //获取内存分配信息
        private string GetMemoryInfo()
        {
            var allocated = Profiler.GetTotalAllocatedMemoryLong() * 9.536743e-07f;
            var reserved = Profiler.GetTotalReservedMemoryLong() * 9.536743e-07f;
            var unused = Profiler.GetTotalUnusedReservedMemoryLong() * 9.536743e-07f;
            var monoHeap = Profiler.GetMonoHeapSizeLong() * 9.536743e-07f;
            var monoUsed = Profiler.GetMonoUsedSizeLong() * 9.536743e-07f;
            // Reserved comes first in the text, even though allocated is read first.
            return string.Format("Reserved:{0:f1}MB, Allocated:{1:f1}MB, Unused:{2:f1}MB, MonoHeap:{3:f1}, MonoUsed:{4:f1}", reserved, allocated, unused, monoHeap, monoUsed);
        }
    }
}
