/*
 * Collects device details once and packages them as request parameters. DeviceInfo.Instance builds
 * the singleton lazily on first access, reading the model, OS, app version and two IDs from
 * DeviceUtils. GetBaseParameters returns a fresh dictionary of those fields plus a player token
 * and a timestamp. DeviceUtils reads Android's android_id through JNI and Unity's
 * deviceUniqueIdentifier.
 */
using UnityEngine;

namespace jalrorio
{
    public class DeviceInfo
    {
        public string Device; //设备
        public string DeviceType;  // 设备型号
        public string DeviceVersion;//操作系统版本
        public string DeviceUDID;
        public string DeviceIdfa;
        public string AppVersion; //游戏版本

        private static DeviceInfo _instance = null;

        private DeviceInfo()
        {
        }

        /// <summary>
        /// Fields are filled only on first access, and Device is always the literal "android".
        /// </summary>
        public static DeviceInfo Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DeviceInfo();
                    _instance.Device = "android";
                    _instance.DeviceType = SystemInfo.deviceModel;
                    _instance.DeviceVersion = SystemInfo.operatingSystem;
                    _instance.DeviceIdfa = DeviceUtils.getDeviceIdfa();
                    _instance.DeviceUDID = DeviceUtils.getDeviceUDID();
                    _instance.AppVersion = Application.version;
                }
                return _instance;
            }
        }

        /// <summary>
        /// Builds a new dictionary on every call. The timestamp is Time.time, which counts seconds
        /// since startup rather than wall-clock time. The version key is spelled "Appversion".
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> GetBaseParameters()
        {
            System.Collections.Generic.Dictionary<string, string> RequestParameters = new System.Collections.Generic.Dictionary<string, string>
            {
                {"PlayerToken",GetPlayerToken()},
                {"timestamp",Time.time.ToString()},
                {"Device",Device},//设备
                {"DeviceType",DeviceType},  // 设备型号
                {"DeviceVersion",DeviceVersion},//操作系统版本
                {"DeviceUDID",DeviceUDID},
                {"DeviceIdfa",DeviceIdfa},
                {"Appversion",AppVersion}, //游戏版本
            };
            return RequestParameters;
        }

        /// <summary>
        /// NormalToken is tried first, then VisitorToken, and "FirstIn" is the fallback; a missing
        /// PlayerPrefs key reads as an empty string and is skipped.
        /// </summary>
        private string GetPlayerToken()
        {
            if (!string.IsNullOrEmpty(PlayerPrefs.GetString("NormalToken")))
            {
                return PlayerPrefs.GetString("NormalToken");
            }
            else if (!string.IsNullOrEmpty(PlayerPrefs.GetString("VisitorToken")))
            {
                return PlayerPrefs.GetString("VisitorToken");
            }
            else
            {
                return "FirstIn";
            }
        }
    }

    public class DeviceUtils
    {
        /// <summary>
        /// Fetches the current activity's ContentResolver and reads Settings.Secure android_id;
        /// this depends on the Android player's UnityPlayer class.
        /// </summary>
        public static string getDeviceIdfa()
        {
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
            AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
            string android_id = secure.CallStatic<string>("getString", contentResolver, "android_id");
            return android_id;
        }

        public static string getDeviceUDID()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
    }

}
