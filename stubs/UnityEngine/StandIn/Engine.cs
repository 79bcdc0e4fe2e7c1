// The host's side of the engine stand-in (not Unity's API): settings, the player loop (one frame with a
// given delta time, or a real-time loop), application pause/focus/quit messages, reset between tests, the
// host map for outside URLs, and the FrameStarting/FrameEnded/Resetting hooks for the other stand-ins.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace UnityStandIn
{
    public static class Engine
    {
        static StandInSettings s_settings;
        static readonly object s_setupLock = new object();
        static readonly List<Action> s_nextFrame = new List<Action>();
        static volatile bool s_stopRequested;
        static bool s_inStep;

        public static readonly List<string> OpenedUrls = new List<string>();

        public static readonly Dictionary<string, int> Ports = new Dictionary<string, int>();

        public static event Action FrameStarting;

        public static event Action FrameEnded;

        public static event Action Resetting;

        public static bool QuitRequested { get; private set; }

        public static StandInSettings Settings
        {
            get
            {
                if (s_settings == null)
                    Setup();
                return s_settings;
            }
        }

        public static void Setup(string settingsPath = null, string persistentDataPath = null, string temporaryCachePath = null,
            string streamingAssetsPath = null, string dataPath = null, string resources = null)
        {
            lock (s_setupLock)
            {
                var s = StandInSettings.Load(settingsPath);
                if (persistentDataPath != null) s.persistentDataPath = System.IO.Path.GetFullPath(persistentDataPath);
                if (temporaryCachePath != null) s.temporaryCachePath = System.IO.Path.GetFullPath(temporaryCachePath);
                if (streamingAssetsPath != null) s.streamingAssetsPath = System.IO.Path.GetFullPath(streamingAssetsPath);
                if (dataPath != null) s.dataPath = System.IO.Path.GetFullPath(dataPath);
                if (resources != null) s.resources = System.IO.Path.GetFullPath(resources);
                s.CreateFolders();
                s_settings = s;
                PlayerPrefs.DropCache();
                Assets.Reset();
            }
        }

        public static string MapUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return url;
            string bestKey = null;
            foreach (var key in Settings.hostMap.Keys)
                if (url.StartsWith(key, StringComparison.OrdinalIgnoreCase) && (bestKey == null || key.Length > bestKey.Length))
                    bestKey = key;
            if (bestKey == null)
                return url;
            var target = Settings.hostMap[bestKey];
            lock (Ports)
            {
                foreach (var p in Ports)
                    target = target.Replace("{" + p.Key + "}", p.Value.ToString());
            }
            return target + url.Substring(bestKey.Length);
        }

        internal static void NextFrame(Action action)
        {
            lock (s_nextFrame)
                s_nextFrame.Add(action);
        }

        public static void Step(float deltaTime)
        {
            if (s_inStep)
                throw new InvalidOperationException("Engine.Step called from inside a frame");
            s_inStep = true;
            try
            {
                StepFrame(deltaTime);
            }
            finally
            {
                s_inStep = false;
            }
        }

        static void StepFrame(float deltaTime)
        {
            var unused = Settings;
            if (deltaTime < 0f)
                deltaTime = 0f;
            Time.s_frameCount++;
            Time.s_unscaledDeltaTime = deltaTime;
            Time.s_unscaledTime += deltaTime;
            Time.s_realtime += deltaTime;
            Time.s_deltaTime = Math.Min(deltaTime, Time.maximumDeltaTime) * Time.timeScale;
            Time.s_time += Time.s_deltaTime;

            Action[] queued;
            lock (s_nextFrame)
            {
                queued = s_nextFrame.ToArray();
                s_nextFrame.Clear();
            }
            foreach (var a in queued)
                Guard(a);
            Raise(FrameStarting);

            World.RunStarts();
            if (Time.fixedDeltaTime > 0f)
            {
                while (Time.s_fixedTime + Time.fixedDeltaTime <= Time.s_time)
                {
                    Time.s_fixedTime += Time.fixedDeltaTime;
                    Time.s_inFixedStep = true;
                    try
                    {
                        World.RunMessage("FixedUpdate");
                        Coroutines.ResumeFixed();
                    }
                    finally
                    {
                        Time.s_inFixedStep = false;
                    }
                }
            }
            World.RunMessage("Update");
            Invokes.Process();
            Coroutines.ResumeFrame();
            World.RunMessage("LateUpdate");
            // Unlike Unity, which renders the frame and calls OnGUI and the render messages
            // between LateUpdate and resuming WaitForEndOfFrame coroutines, this frame goes
            // straight from LateUpdate to the end-of-frame coroutines.
            Coroutines.ResumeEndOfFrame();
            World.ProcessDestroys();
            Raise(FrameEnded);
        }

        static void Raise(Action hook)
        {
            if (hook == null)
                return;
            foreach (Action a in hook.GetInvocationList())
                Guard(a);
        }

        static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public static void Run(Action betweenFrames = null)
        {
            s_stopRequested = false;
            var watch = Stopwatch.StartNew();
            double last = watch.Elapsed.TotalSeconds;
            while (!s_stopRequested && !QuitRequested)
            {
                if (betweenFrames != null)
                    Guard(betweenFrames);
                if (s_stopRequested || QuitRequested)
                    break;
                double now = watch.Elapsed.TotalSeconds;
                Step((float)(now - last));
                last = now;
                // A targetFrameRate of -1 or 0 paces this loop at the settings frame rate, while
                // Unity treats -1 as the platform's default rate.
                int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : Settings.frameRate;
                double frameEnd = now + 1.0 / Math.Max(1, fps);
                double wait = frameEnd - watch.Elapsed.TotalSeconds;
                if (wait > 0)
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
        }

        public static void Stop()
        {
            s_stopRequested = true;
        }

        public static void SetApplicationPause(bool paused)
        {
            World.SendToAll("OnApplicationPause", paused, true);
        }

        public static void SetApplicationFocus(bool focused)
        {
            World.SendToAll("OnApplicationFocus", focused, true);
        }

        public static void Quit()
        {
            if (QuitRequested)
                return;
            QuitRequested = true;
            World.SendToAll("OnApplicationQuit", null, false);
            PlayerPrefs.Save();
        }

        public static void Reset()
        {
            Raise(Resetting);
            World.Reset();
            Coroutines.Reset();
            Invokes.Reset();
            Assets.Reset();
            PlayerPrefs.DropCache();
            Time.Reset();
            UnityEngine.Random.Reset();
            Application.targetFrameRate = -1;
            lock (s_nextFrame)
                s_nextFrame.Clear();
            lock (OpenedUrls)
                OpenedUrls.Clear();
            QuitRequested = false;
            s_stopRequested = false;
        }
    }
}
