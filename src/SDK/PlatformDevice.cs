/*
 * Gathers device identity on a persistent Unity singleton. Awake runs Init, which reads the model,
 * name and OS from SystemInfo, fetches the MAC address through the native interface, and derives
 * Udid by hashing that address with GetMD5. The other methods are on-demand helpers. They map the
 * runtime platform to a name, read the local IP address from either the Android Wi-Fi interface or
 * the .NET network interfaces, and pass quit and restart requests to native code.
 */
using System;
using com.bribevex.Common;
using com.bribevex.nativecode;
using com.bribevex.nativecode.android;
using UnityEngine;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace com.bribevex.SDK
{
    public class PlatformDevice : UnitySingletonPersistent<PlatformDevice>
    {
        public string DeviceModel;
        public string DeviceName;
        /// <summary>
        /// Init does not assign this field, so it keeps this default unless other code sets it.
        /// </summary>
        public string LangIsoCode = "CN";
        public string MacAddress = string.Empty;
        public string OperatingSystem;
        public string Platform;
        public string Udid = string.Empty;

        public PlatformDevice()
        {
        }

        // Use this for initialization
        private void Awake()
        {
            Init();
        }

        private void Init()
        {
            DeviceModel = SystemInfo.deviceModel;
            DeviceName = SystemInfo.deviceName;
            // MacAddress must be assigned before Udid, because Udid is computed from it.
            MacAddress = GetMacAddress();
            OperatingSystem = SystemInfo.operatingSystem;
            Platform = GetPlatformName();
            Udid = MacAddress.GetMD5(); //each device has a unique UDID
        }

        public string GetPlatformName()
        {
            // Platforms not listed here, such as the editor, fall through to null. WebGL is
            // returned as a literal because the enum has no member for it.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return PlatformDeviceName.Android.ToString();
                case RuntimePlatform.IPhonePlayer:
                    return PlatformDeviceName.iOS.ToString();
                case RuntimePlatform.WebGLPlayer:
                    return "WebGL";
                case RuntimePlatform.WindowsPlayer:
                    return PlatformDeviceName.Windows.ToString();
                case RuntimePlatform.OSXPlayer:
                    return PlatformDeviceName.OSX.ToString();
            }
            return null;
        }

        public string GetMacAddress()
        {
            return NativeCodeGlobalInterface.GetMacAddress();
        }

        public string GetWifiIP()
        {
            try
            {
                // A result of 0 counts as no address and returns null. Any exception is logged and
                // also yields null.
                var num = NativeCodeGlobalInterfaceAndroid.GetWifiIP();
                if (num == 0) return null;

                // IP 字节码向右位移 低位在后 高位在前
                var B1 = num & 0xFF;
                var B2 = (num >> 8) & 0xFF;
                var B3 = (num >> 16) & 0xFF;
                var B4 = (num >> 24) & 0xFF;

                var ip2 = B1 + "." + B2 + "." + B3 + "." + B4;
                return ip2;
            }
            catch (Exception e)
            {
                LogManager.LogException(e);
            }

            return null;
        }

        public string GetIp(ADDRESSFAM Addfam = ADDRESSFAM.IPv4)
        {
            //Return null if ADDRESSFAM is Ipv6 but Os does not support it
            if (Addfam == ADDRESSFAM.IPv6 && !Socket.OSSupportsIPv6)
            {
                return null;
            }

            // Stays empty when no address of the requested family exists. Each match overwrites
            // it, so the last matching address across all interfaces is returned.
            var output = string.Empty;

            foreach (var item in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (var ip in item.GetIPProperties().UnicastAddresses)
                {
                    if (Addfam == ADDRESSFAM.IPv4)
                    {
                        if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            output = ip.Address.ToString();
                        }
                    }
                    else if (Addfam == ADDRESSFAM.IPv6)
                    {
                        if (ip.Address.AddressFamily == AddressFamily.InterNetworkV6)
                        {
                            output = ip.Address.ToString();
                        }
                    }
                }
            }

            return output;
        }

        /// <summary>
        /// Quit and restart both log first, then leave the actual work to native code.
        /// </summary>
        public void QuitApp()
        {
            LogManager.Log("QuitApp");
            NativeCodeGlobalInterface.Exit();
        }

        public void RestartApp()
        {
            LogManager.Log("RestartApp");
            NativeCodeGlobalInterface.RestartApp();
        }

        public enum ADDRESSFAM
        {
            IPv4,
            IPv6
        }

        public enum PlatformDeviceName
        {
            Android,
            iOS,
            Windows,
            OSX
        }
    }
}
