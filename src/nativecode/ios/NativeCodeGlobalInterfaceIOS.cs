/*
 * Wraps the native iOS plugin's exported functions for init, login, logout, purchase reporting and
 * role data. Each public method checks IsOnDevice and then forwards its arguments unchanged to the
 * matching extern. Nothing is stored here, so any order the plugin needs between calls is up to
 * the caller.
 */
using System.Runtime.InteropServices;
using UnityEngine;

// ReSharper disable CheckNamespace
namespace com.bribevex.nativecode.ios
{
    /// <summary>
    /// 全局静态（苹果）：App Store login, purchase and role data through the native plugin.
    /// Off an iOS device every call does nothing.
    /// </summary>
    public static class NativeCodeGlobalInterfaceIOS
    {
        /// <summary>
        /// "__Internal" binds to functions linked into the app binary itself, which exist only in
        /// an iOS player build.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void _Init();

        [DllImport("__Internal")]
        private static extern void _Login(string f);

        [DllImport("__Internal")]
        private static extern void _Logout();

        /// <summary>
        /// Arguments are passed by position, so their order must match the native function's
        /// signature, and the marshaller sends each string as a C string.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void _OnIAP(string orderId, string zoneId, string zoneName, string roleName, string roleId,
            string productName, int price, string extrainfo, string iosproductid);

        [DllImport("__Internal")]
        private static extern void _SetRoleData(string roleName, string roleId, string zoneId, string roleLevel);

        /// <summary>
        /// Extern calls into "__Internal" fail to resolve in the editor and on other platforms, so
        /// each wrapper tests this first.
        /// </summary>
        private static bool IsOnDevice
        {
            get { return !Application.isEditor && Application.platform == RuntimePlatform.IPhonePlayer; }
        }

        public static void Init()
        {
            if (IsOnDevice)
            {
                _Init();
            }
        }

        public static void Login(string f)
        {
            if (IsOnDevice)
            {
                _Login(f);
            }
        }

        public static void Logout()
        {
            if (IsOnDevice)
            {
                _Logout();
            }
        }

        public static void OnIAP(string orderId, string zoneId, string zoneName, string roleName, string roleId,
            string productName, int price, string extrainfo, string iosproductid)
        {
            if (IsOnDevice)
            {
                _OnIAP(orderId, zoneId, zoneName, roleName, roleId, productName, price, extrainfo, iosproductid);
            }
        }

        public static void SetRoleData(string roleName, string roleId, string zoneId, string roleLevel)
        {
            if (IsOnDevice)
            {
                _SetRoleData(roleName, roleId, zoneId, roleLevel);
            }
        }
    }
}
