// Stands in for UnityEngine.Application and RuntimePlatform: data paths, platform, version and
// identifier from the stand-in's settings file, isPlaying, targetFrameRate, OpenURL (recorded), Quit
// (OnApplicationQuit, then the loop stops) and logMessageReceived raised at once by Debug.Log*.
using System;
using UnityStandIn;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        WebGLPlayer = 17
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string persistentDataPath
        {
            get { return Engine.Settings.persistentDataPath; }
        }

        public static string temporaryCachePath
        {
            get { return Engine.Settings.temporaryCachePath; }
        }

        public static string streamingAssetsPath
        {
            get { return Engine.Settings.streamingAssetsPath; }
        }

        public static string dataPath
        {
            get { return Engine.Settings.dataPath; }
        }

        public static RuntimePlatform platform
        {
            get { return Engine.Settings.platform; }
        }

        public static bool isMobilePlatform
        {
            get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
        }

        public static bool isEditor
        {
            // Fixed at false in this stub, while Unity returns true when the code runs inside the
            // Editor.
            get { return false; }
        }

        public static bool isPlaying
        {
            // Fixed at true in this stub, while Unity returns false in the Editor outside Play
            // mode.
            get { return true; }
        }

        public static string version
        {
            get { return Engine.Settings.version; }
        }

        public static string identifier
        {
            get { return Engine.Settings.identifier; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            // Unity hands the URL to the system to open; this stub only records it in the engine's
            // list and logs a line.
            lock (Engine.OpenedUrls)
                Engine.OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL " + url);
        }

        public static void Quit()
        {
            Engine.Quit();
        }

        internal static void Log(LogType type, string condition, string stackTrace)
        {
            if (Engine.Settings.logToConsole)
            {
                string line = type == LogType.Log ? condition : type + ": " + condition;
                lock (Console.Out)
                    Console.Out.WriteLine(line);
            }
            var handler = logMessageReceived;
            if (handler != null)
                handler(condition, stackTrace, type);
        }
    }
}
