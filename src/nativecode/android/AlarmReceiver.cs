/*
 * Schedules and clears native alarm notifications by forwarding to static methods of one Java
 * class through the shared static agent, so in the editor both calls do nothing.
 */
using UnityEngine;

// ReSharper disable CheckNamespace
namespace com.bribevex.nativecode.android
{
    /// <summary>
    /// 通知
    /// </summary>
    public class AlarmReceiver : JavaClassStaticAgent<AlarmReceiver>
    {
        protected override string JavaClassName
        {
            get { return "com.dallezo.unitynativecode.notification.AlarmReceiver"; }
        }

        public static void StartAlarm(string label, int secondsFromNow, bool isRepeatDay, int type)
        {
            // Arguments reach the Java startAlarm method unchanged and in this order, so the Java
            // signature must match it.
            Singleton.CallStatic("startAlarm", label, secondsFromNow, isRepeatDay, type);
        }

        public static void ClearAlarm()
        {
            Singleton.CallStatic("clearAlarm");
        }

    }
}
