/*
 * Holds the iOS channel state and routes login, logout, charge and role data to one of two native
 * paths chosen by PlatformId. IOSQUICK calls go through IOSCallBack and IOSAPPSTORE calls through
 * NativeCodeGlobalInterfaceIOS; any other value makes these methods do nothing. PlatformId starts
 * as IOSAPPSTORE and is updated by AllIOSSDKCallBack, which also sets haveLogin after a successful
 * login.
 */
using UnityEngine;
using com.bribevex.Common; using com.bribevex.nativecode.ios;

namespace com.bribevex.ChannelSDK
{
    public class AllIOSSDKManager
    {

		public static bool IsInit = false;

        public static bool IsDebug;

        public static IOSPlatform PlatformId = IOSPlatform.IOSAPPSTORE;

		public static bool haveLogin = false;
		
		public static long LastServerTime;
		
		//初始化
		public static void InitSDK() {
			Init();
		}

		public static void Login() {
            LogManager.Log("Login ", PlatformId);
			if (PlatformId == IOSPlatform.IOSQUICK)
            {
				IOSCallBack.OnLogin();
            }
            else if (PlatformId == IOSPlatform.IOSAPPSTORE)
            {
                NativeCodeGlobalInterfaceIOS.Login(ConfigManager.AppInfoConfig.GetAppFValue());
            }
		}

		//登出
		public static void Logout() {
            LogManager.Log("logout ");
			if (PlatformId == IOSPlatform.IOSQUICK)
            {
				IOSCallBack.OnLogout();
            }
            else if (PlatformId == IOSPlatform.IOSAPPSTORE)
            {
                NativeCodeGlobalInterfaceIOS.Logout();
            }
		}

		//充值
		public static void Charge(string orderID, string productName, string zoneId, 
            string roleId, string productPrice,string callbackInfo, string productId = "0",
			string roleName = "0", string roleLevel = "0",
			string coinBalance = "0", string userVipLevel = "0", string userGang = "0",
			string zoneName = "", string count = "", string roleCreateTime = "0", string iosproductid = "0")
        {
            
            LogManager.Log("Unity Charge ", PlatformId);
			if (PlatformId == IOSPlatform.IOSQUICK)
            {
                // Both paths send the text dictionary's JinTiao string as the product name; the
                // productName argument is not passed on.
                IOSCallBack.OnIAP(orderID, ManagerMediator.DataManager.TextDict.GetString(TextDictType.JinTiao), zoneId,
                    roleId, productPrice, callbackInfo, productId, roleName, roleLevel, coinBalance, userVipLevel,
                    userGang, zoneName, count, roleCreateTime);
            }
            else if (PlatformId == IOSPlatform.IOSAPPSTORE)
            {
                // Packs callbackInfo, roleId, zoneId, productId and orderID, in that order, into
                // one '#'-separated string. For example "cb", "42", "3", "7", "A1" give
                // "cb#42#3#7#A1". The price goes to the native call as an int through
                // StringUtils.ToInt.
                string extrainfo = callbackInfo + "#" + roleId + "#" + zoneId + "#" + productId + "#" + orderID;
                
                NativeCodeGlobalInterfaceIOS.OnIAP(orderID, zoneId, zoneName, roleName, roleId, ManagerMediator.DataManager.TextDict.GetString(TextDictType.JinTiao), StringUtils.ToInt(productPrice), extrainfo,iosproductid);
            }
        }

		public static void GetIsLogined() {
		}

		//设置角色信息
		public static void SetRoleData(string roleId = "0", string roleName = "0", string roleLevel = "0", string zoneId = "0", 
			string zoneName = "0", string userGang = "", string userBalances = "0", 
			string userVipLevel = "0", string roleCreateTime = "0", string roleLevelMTime = "-1", string userGangId = "0", string rolePower = "0") {
            // Only the app store path reports role data, and only the name, id, zone and level;
            // the other parameters are accepted but not sent.
            if (PlatformId == IOSPlatform.IOSQUICK)
            {
            }
            else if (PlatformId == IOSPlatform.IOSAPPSTORE)
            {
                NativeCodeGlobalInterfaceIOS.SetRoleData(roleName, roleId, zoneId, roleLevel);
            }
		}

        //切换账号
        public static void AccountSwitch() {
		}
		
		public static void getCertificationInfo(){
		}

        private static void Init()
        {
            string appVersion = Version.GetAndroidAppVersion();
            string debugVersion = ConfigManager.AppInfoConfig.GetAppDebugVersion();
            LogManager.LogWarning("初始化 ", appVersion, debugVersion, appVersion.Equals(debugVersion));
            // Debug mode is on when the app version equals the configured debug version or
            // AllSDKManager.IsDefault holds. For example, app version "1.2.0" against debug
            // version "1.2.0" sets IsDebug true.
            if (appVersion.Equals(debugVersion) || AllSDKManager.IsDefault)
            {
                IsDebug = true;
            }
            else
            {
                IsDebug = false;
            }
            // Native init runs only for IOSAPPSTORE. It uses whatever PlatformId holds at this
            // point, which is IOSAPPSTORE unless a callback has already changed it.
            if (PlatformId == IOSPlatform.IOSAPPSTORE)
            {
                NativeCodeGlobalInterfaceIOS.Init();
            }
        }
    }
}
