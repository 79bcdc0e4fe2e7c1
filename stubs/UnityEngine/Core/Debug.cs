// Stands in for UnityEngine.Debug and LogType: log lines go to standard output (when the settings ask)
// and are handed at once to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return UnityStandIn.Engine.Settings.debugBuild; }
        }

        public static void Log(object message)
        {
            // Log and LogWarning hand logMessageReceived an empty stack trace here, unlike Unity,
            // which by default passes the script stack.
            Application.Log(LogType.Log, ToText(message), "");
        }

        public static void LogWarning(object message)
        {
            Application.Log(LogType.Warning, ToText(message), "");
        }

        public static void LogError(object message)
        {
            Application.Log(LogType.Error, ToText(message), Environment.StackTrace);
        }

        public static void LogException(Exception exception)
        {
            Application.Log(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        static string ToText(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
