using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using com.bribevex.nativecode.android;
using UnityEngine;

namespace com.bribevex.nativecode
{
    /// <summary>
    /// 全局静态：on an Android device every call goes to the native interface; in the editor and
    /// on other platforms the answers come from Application, the StreamingAssets folder and the
    /// machine itself.
    /// </summary>
    public static class NativeCodeGlobalInterface
    {
        private static bool IsOnAndroidDevice
        {
            get { return !Application.isEditor && Application.platform == RuntimePlatform.Android; }
        }

        public static bool IsIOS()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer;
        }

        /// <summary>
        /// The native answer, or Application.identifier when there is none.
        /// </summary>
        public static string GetPackageName()
        {
            var packageName = IsOnAndroidDevice ? NativeCodeGlobalInterfaceAndroid.GetPackageName() : null;
            return string.IsNullOrEmpty(packageName) ? Application.identifier : packageName;
        }

        /// <summary>
        /// The native version code, or Application.version when there is none.
        /// </summary>
        public static string GetVersion()
        {
            var version = IsOnAndroidDevice ? NativeCodeGlobalInterfaceAndroid.GetVersion() : null;
            return string.IsNullOrEmpty(version) ? Application.version : version;
        }

        public static bool IsDebug()
        {
            return IsOnAndroidDevice && NativeCodeGlobalInterfaceAndroid.IsDebug();
        }

        public static bool IsNotchInScreen()
        {
            return IsOnAndroidDevice && NotchInScreenManager.IsNotchInScreen();
        }

        /// <summary>
        /// The native MAC address, or the first one of this machine's network interfaces.
        /// </summary>
        public static string GetMacAddress()
        {
            var macAddress = IsOnAndroidDevice ? NativeCodeGlobalInterfaceAndroid.GetMacAddress() : null;
            if (!string.IsNullOrEmpty(macAddress))
            {
                return macAddress;
            }
            var address = NetworkInterface.GetAllNetworkInterfaces()
                .Where(item => item.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(item => item.GetPhysicalAddress().ToString())
                .FirstOrDefault(item => !string.IsNullOrEmpty(item));
            return address ?? string.Empty;
        }

        /// <summary>
        /// path is relative to StreamingAssets.
        /// </summary>
        public static bool IsAssetExists(string path)
        {
            return IsOnAndroidDevice
                ? NativeCodeGlobalInterfaceAndroid.IsAssetExists(path)
                : File.Exists(Path.Combine(Application.streamingAssetsPath, path));
        }

        public static byte[] GetAssetBytes(string path)
        {
            if (IsOnAndroidDevice)
            {
                return NativeCodeGlobalInterfaceAndroid.GetAssetBytes(path);
            }
            var fullPath = Path.Combine(Application.streamingAssetsPath, path);
            return File.Exists(fullPath) ? File.ReadAllBytes(fullPath) : null;
        }

        public static void ShareToWechatTimeLine(string imagePath)
        {
            if (IsOnAndroidDevice)
            {
                NativeCodeGlobalInterfaceAndroid.ShareToWechatTimeLine(imagePath);
            }
        }

        public static void Exit()
        {
            if (IsOnAndroidDevice)
            {
                NativeCodeGlobalInterfaceAndroid.Exit();
                return;
            }
            Application.Quit();
        }

        /// <summary>
        /// Only a device can restart the app; elsewhere nothing happens.
        /// </summary>
        public static void RestartApp()
        {
            if (IsOnAndroidDevice)
            {
                NativeCodeGlobalInterfaceAndroid.RestartApp();
            }
        }
    }
}
