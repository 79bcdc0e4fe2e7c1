// Stands in for UnityEngine.Time: the player loop's clock (scaled and unscaled time, deltas clamped by
// maximumDeltaTime, timeScale, fixed step, frame count). Advanced by UnityStandIn.Engine.Step.
namespace UnityEngine
{
    public static class Time
    {
        internal static float s_time;
        internal static float s_deltaTime;
        internal static float s_unscaledTime;
        internal static float s_unscaledDeltaTime;
        internal static float s_fixedTime;
        internal static float s_realtime;
        internal static int s_frameCount;
        internal static bool s_inFixedStep;

        public static float time
        {
            get { return s_inFixedStep ? s_fixedTime : s_time; }
        }

        public static float deltaTime
        {
            get { return s_inFixedStep ? fixedDeltaTime : s_deltaTime; }
        }

        public static float unscaledTime
        {
            get { return s_unscaledTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_unscaledDeltaTime; }
        }

        /// <summary>
        /// realtimeSinceStartup returns the stored s_realtime field, which changes only when code
        /// in this assembly writes it, unlike Unity, which reads the system clock on each call.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return s_realtime; }
        }

        public static int frameCount
        {
            get { return s_frameCount; }
        }

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float maximumDeltaTime { get; set; } = 0.3333333f;

        internal static void Reset()
        {
            s_time = s_deltaTime = s_unscaledTime = s_unscaledDeltaTime = s_fixedTime = s_realtime = 0f;
            s_frameCount = 0;
            s_inFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            maximumDeltaTime = 0.3333333f;
        }
    }
}
