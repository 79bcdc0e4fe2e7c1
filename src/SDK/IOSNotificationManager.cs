using System.Runtime.InteropServices;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Local notifications on iOS. Off an iOS device every call does nothing.
    /// </summary>
    public static class IOSNotificationManager
    {
        [DllImport("__Internal")]
        private static extern void _ResetNotification();

        /// <summary>
        /// Clears the badge number and the delivered and scheduled local notifications.
        /// </summary>
        public static void ResetNotification()
        {
            if (!Application.isEditor && Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _ResetNotification();
            }
        }
    }
}
