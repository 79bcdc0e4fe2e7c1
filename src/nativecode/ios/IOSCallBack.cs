/*
 * Forwards login, logout and in-app purchase events to native functions linked into the iOS
 * player. Each public wrapper checks IsOnDevice before making its extern call.
 */
using System.Runtime.InteropServices;
using UnityEngine;

// ReSharper disable CheckNamespace
namespace com.bribevex.nativecode.ios
{
    /// <summary>
    /// Calls into the Quick iOS SDK plugin. Off an iOS device every call does nothing.
    /// </summary>
    public static class IOSCallBack
    {
        /// <summary>
        /// "__Internal" binds to a symbol statically linked into the app, so each extern name must
        /// match its native function exactly.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void _OnLogin();

        [DllImport("__Internal")]
        private static extern void _OnLogout();

        /// <summary>
        /// Every purchase field is passed as a string in this fixed order, and OnIAP must forward
        /// its arguments in the same order.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void _OnIAP(string orderId, string productName, string zoneId, string roleId, string productPrice,
            string callbackInfo, string productId, string roleName, string roleLevel, string coinBalance, string userVipLevel,
            string userGang, string zoneName, string count, string roleCreateTime);

        private static bool IsOnDevice
        {
            get { return !Application.isEditor && Application.platform == RuntimePlatform.IPhonePlayer; }
        }

        public static void OnLogin()
        {
            if (IsOnDevice)
            {
                // Without this guard, calling the extern where the native symbol is not linked,
                // such as in the editor, would throw.
                _OnLogin();
            }
        }

        public static void OnLogout()
        {
            if (IsOnDevice)
            {
                _OnLogout();
            }
        }

        public static void OnIAP(string orderId, string productName, string zoneId, string roleId, string productPrice,
            string callbackInfo, string productId, string roleName, string roleLevel, string coinBalance, string userVipLevel,
            string userGang, string zoneName, string count, string roleCreateTime)
        {
            if (IsOnDevice)
            {
                // Arguments are passed straight through with no null checks or formatting.
                _OnIAP(orderId, productName, zoneId, roleId, productPrice, callbackInfo, productId, roleName, roleLevel,
                    coinBalance, userVipLevel, userGang, zoneName, count, roleCreateTime);
            }
        }
    }
}
