/*
 * Wraps the Android native SDK. Most methods build a JSON argument string and pass it with an API
 * name to CallSDK, which calls the static callSdkMethod on the Java class named by
 * JavaSDKClassName. AllSDKCallBack handles the SDK's result messages and updates PlatformId,
 * haveLogin and the input field remembered here. InitSDK runs once and fixes the startup order:
 * IdiomSDKManager, a default SDKData, the reports, the debug check, IOSGameCenterManager.Init and
 * player registration. The TDDataReport family sends analytics events under fixed ids and labels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common; using com.bribevex.nativecode;
using jalrorio;

namespace com.bribevex.ChannelSDK
{
    public class AllSDKManager
    {
        /// <summary>
        /// Shared, mutable target for CallSDK. Many methods reassign it before calling, and every
        /// assignment shown uses the same class name. Once any of them has run, methods that never
        /// set it, such as Login, Logout and Charge, reach that class too; before then they reach
        /// the initial class.
        /// </summary>
        private static string JavaSDKClassName = "com.cstolua.lib.AllInOneSdk";

        public static Platform PlatformId = Platform.NONE;

		public static bool isInit = false;
		
		/// <summary>
		/// Compares the package name with one fixed name. AllIOSSDKManager.Init treats a match as
		/// debug, while Init here skips the debug check for it.
		/// </summary>
		public static bool IsDefault { get { return NativeCodeGlobalInterface.GetPackageName().Equals("cn.word.idiom"); } }
		
		public static void InitSDK() {

			// isInit is set before any work, so a second call returns at once, even if a step
			// below threw during the first.
			if (AllSDKManager.isInit) {
				return;
			}
			AllSDKManager.isInit = true;
			IdiomSDKManager.InitSDK ();
            // Gives LoginModel an empty SDKData so code that reads it before the first native
            // message never meets null; an existing payload is kept.
            if (Singleton<com.bribevex.Context.Game.Login.LoginModel>.Instance.SDKData == null)
            {
                Singleton<com.bribevex.Context.Game.Login.LoginModel>.Instance.SDKData = new SDKData();
            }
			AllSDKCallBack.DoReport();
			Init();
            IOSGameCenterManager.Init();
            AllSDKManager.Register(RedPacketManager.Instance.playerId.ToString());
        }
		
		public static void InitAndroid() {
			JavaSDKClassName = "cn.word.idiom.UnitySdk";
			CallSDK ("initSDK", "{\"FValue\":\""+ConfigManager.AppInfoConfig.GetAppFValue()+"\"}");
		}

        public static void Register(String userid) {
            JavaSDKClassName = "cn.word.idiom.UnitySdk";
            CallSDK("Register", "{\"uid\":\""+userid+"\"}");
        }
		
		public static void ShowKeyboard(InputField input, String info) {
            // The field is remembered so that the later "keyboard" result, passed through
            // AllSDKCallBack to SetInputField, writes the native text into it.
            currentInput = input;
			JavaSDKClassName = "cn.word.idiom.UnitySdk";
			CallSDK ("keyboard", "{\"text\":\""+info+"\"}");
		}

        public static void SetInputField(String info)
        {
            // Does nothing if ShowKeyboard has never run. The remembered field is not cleared
            // afterwards, so a repeated result writes into the same field again.
            if(currentInput != null)
            {
                currentInput.text = info;
            }
        }

        public static void showTuiaAD(String flag) {
            JavaSDKClassName = "cn.word.idiom.UnitySdk";
            // Also records an interaction event keyed "hudong" with the flag. A matching reward,
            // if reported back, is handled as the "tuiaReward" action in AllSDKCallBack.
            CallSDK("showTuiqAD", "{\"key\":\"" + flag + "\",\"id\":\"" + jalrorio.RedPacketManager.Instance.playerId.ToString() + "\"}");
            AllSDKManager.RewardHudongReport("hudong", flag);
        }
        
        public static void showTuoKeAD(String key, String value) {
            JavaSDKClassName = "cn.word.idiom.UnitySdk";
            CallSDK("showTuoKeAD", "{\"key\":\"" + key + "\",\"id\":\"" + jalrorio.RedPacketManager.Instance.playerId.ToString() + "\",\"value\":\"" + value + "\"}");
        }

		public static void CloseRedReport() {
			// Each report helper fixes the event id and label and forwards key and value unchanged
			// to TDDataReport.
			TDDataReport("hongClose","激励","close","close");
		}
		public static void RewardHudongReport (String key, String value) {
			TDDataReport("HuDongAD","激励互动",key,value);
		}

		public static void RewardReport (String key, String value) {
			TDDataReport("Reward_Video","激励视频",key,value);
		}

		public static void FullScreenReport (String key, String value) {
			TDDataReport("Full_Screen","插屏视频",key,value);
		}

		public static void NativeADReport (String key, String value) {
			TDDataReport("Native_AD","信息流",key,value);
		}

		public static void BuildingReport (String key, String value) {
			TDDataReport("Building","建筑升级",key,value);
		}

		public static void PlayerReport (String key, String value) {
			TDDataReport("Player","角色升级",key,value);
		}

		public static void FriendReport (String key, String value) {
			TDDataReport("Friend","寻仙",key,value);
		}

		public static void DataReport(string key, string value) {
			TDDataReport("Level_Change","等级汇报",key,value);
			// value must be an integer string: long.Parse throws on anything else, and by then the
			// tdReport call has already been sent.
			IOSGameCenterManager.ReportScore("level", long.Parse(value));
		}

        public static void RequestStoreReview() {
        }

		public static void TDDataReport(string eventid, string eventlabel, string key, string value) {
			JavaSDKClassName = "cn.word.idiom.UnitySdk";
			// Values are joined into the JSON text as given. For example ("Player", label, "lv",
			// "5") sends {"id":"Player", "label":..., "key":"lv", "value":"5"}.
			CallSDK ("tdReport", "{\"id\":\""+eventid+"\", \"label\":\""+eventlabel+"\", \"key\":\""+key+"\", \"value\":\""+value+"\"}");
		}
		
        public static void Login(string autologin = "false", string yybtype = "0")
        {
			// Both flags travel as strings; YYBAutoLogin passes "true" for an automatic login and
			// "false" otherwise.
			CallSDK ("login", "{\"autologin\":\""+autologin+"\",\"yybtype\":\""+yybtype+"\"}");
        }

        public static void Logout()
        {
			CallSDK ("logout", "{}");
        }

		public static void Charge(string orderID, string productName, string zoneId, 
            string roleId, string productPrice,string callbackInfo, string productId = "0",
			string roleName = "0", string roleLevel = "0",
			string coinBalance = "0", string userVipLevel = "0", string userGang = "0",
			string zoneName = "", string count = "")
        {
			CallSDK ("charge", "{\"orderID\":\""+orderID+"\",\"productName\":\""+productName+"\", \"zoneId\":\""+zoneId+"\", \"roleId\":\""+roleId+"\", \"productPrice\":\""+productPrice+"\", \"callbackInfo\":\""+callbackInfo
				+"\", \"productId\":\""+productId+"\", \"roleName\":\""+roleName+"\", \"roleLevel\":\""+roleLevel+"\", \"coinBalance\":\""+coinBalance
				+"\", \"userVipLevel\":\""+userVipLevel+"\", \"userGang\":\""+userGang+"\", \"zoneName\":\""+zoneName+"\", \"count\":\""+count+"\"}");
        }

        public static void GetPlatform()
        {
			CallSDK ("getPlatform", "{}");
        }

        public static void GetChargePlatform()
        {
			CallSDK ("getChargePlatform", "{}");
        }

        public static void GetIsLogined()
        {
			CallSDK ("getIsLogined", "{}");
        }

		public static void SetRoleData(string roleId = "0", string roleName = "0", string roleLevel = "0", string zoneId = "0", 
		                               string zoneName = "0", string userGang = "", string userBalances = "0", 
		                               string userVipLevel = "0", string roleCreateTime = "0", string roleLevelMTime = "-1", 
										string userGangId = "", string rolePower = "", string isCreate = "false")
        {
			CallSDK ("setRoleData", "{\"roleId\":\""+roleId+"\",\"roleName\":\""+roleName
				+"\",\"roleLevel\":\""+roleLevel+"\",\"zoneId\":\""+zoneId+"\",\"zoneName\":\""+zoneName
				+"\",\"userGang\":\""+userGang+"\",\"userBalances\":\""+userBalances+"\",\"userVipLevel\":\""+userVipLevel
                +"\",\"roleCreateTime\":\"" + roleCreateTime + "\",\"roleLevelMTime\":\"" + roleLevelMTime
                + "\",\"userGangId\":\"" + userGangId + "\",\"rolePower\":\"" + rolePower+ "\",\"isCreate\":\"" + isCreate + "\"}");
        }
        //分享
        public static void Share()
        {
			CallSDK ("share", "{}");
        }

        //是否支持某些方法
        public static void IsFunctionSupported(string functionName = "")
        {
			CallSDK ("isFunctionSupported", "{\"functionName\":\""+functionName+"\"}");
        }

        public static void GetBundleID()
        {
			CallSDK ("getBundleID", "{}");
        }

        public static void GetAccountId()
        {
			CallSDK ("getAccountId", "{}");
        }

        //切换账号
        public static void AccountSwitch()
        {
			CallSDK ("accountSwitch", "{}");
        }

        public static void GetMetadata()
        {
			CallSDK ("getMetadata", "{}");
        }

        public static void GetMAC()
        {
			CallSDK ("getMAC", "{}");
        }

        public static void GetIMEI()
        {
			CallSDK ("getIMEI", "{}");
        }

        public static void SendTrackEvent(string eventName = "eventName")
        {
			CallSDK ("sendTrackEvent", "{\"eventName\":\""+eventName+"\"}");
        }       
		
        public static void GoMarket()
        {
			CallSDK ("goMarket", "{}");
        }

        public static void GetDeviceModel()
        {
			CallSDK ("getDeviceModel", "{}");
        }

        public static void GetDeviceVersion()
        {
			CallSDK ("getDeviceVersion", "{}");
        }
		
		public static void GetDeviceIDFA()
		{
			CallSDK ("getDeviceIDFA", "{}");
		}
		
		public static void GetOpenUDID()
		{
			CallSDK ("getOpenUDID", "{}");
		}

        public static bool IsDebug;
		
		public static int YYBChargeID = 0;
		public static int YYBFailNum = 0;
		public static bool haveLogin = false;
		
		public static long LastServerTime;

		public static void YYBPaySuccess() {
			CallSDK ("yybPaySuccess", "{}");
		}

		public static void getCertificationInfo(){
			CallSDK ("getCertificationInfo", "{}");
		}

        private static void CallSDK(string apiname, string args)
        {
            // Logs before the call so the request appears in the log even when the native call
            // fails.
            LogManager.LogWarning("Call SDK", apiname, args);

			// Any exception from loading the class or from the static call is caught and only
			// logged, so callers never learn of a failure. The returned string is likewise only
			// logged; none of these wrappers return it.
			try {
				AndroidJavaClass unitySendMessage = new AndroidJavaClass(JavaSDKClassName);
				string result = unitySendMessage.CallStatic<string>("callSdkMethod", new string[] {apiname, args});
				LogManager.LogWarning (apiname, ",", result);
			} catch {
				LogManager.LogWarning ("SDK method");
			}
        }
		
		private static void Init()
		{
			// For the fixed package behind IsDefault the debug check is skipped and IsDebug keeps
			// its current value. For any other package, IsDebug is true only when the app version
			// equals the configured debug version.
			if (!"cn.word.idiom".Equals(NativeCodeGlobalInterface.GetPackageName())) {
				string appVersion = com.bribevex.Common.Version.GetAndroidAppVersion();
				string debugVersion = ConfigManager.AppInfoConfig.GetAppDebugVersion();
				LogManager.LogWarning("初始化 ",debugVersion, appVersion.Equals(debugVersion));
				if (appVersion.Equals(debugVersion))
				{
					IsDebug = true;
				}
				else
				{
					IsDebug = false;
				}
			}
		}
		
		public static void YYBAutoLogin()
        {
            // Acts only on the YYB platform. A user already logged in gets a manual login.
            // Otherwise the wait indicator is shown and an automatic login is requested, and
            // AllSDKCallBack.DoLogout clears that indicator.
            if (PlatformId == Platform.YYB)
            {
				if (AllSDKManager.haveLogin) {
					AllSDKManager.Login ("false", "0");
				} else {
					Singleton<com.bribevex.Context.UI.UIModel>.Instance.IsShowWaitServerResponse = true;
					AllSDKManager.Login ("true", "0");
				}
            }
        }

		/// <summary>
		/// Set by ShowKeyboard and read by SetInputField; it holds at most one field, the latest
		/// one passed.
		/// </summary>
		private static UnityEngine.UI.InputField currentInput;

    }
}
