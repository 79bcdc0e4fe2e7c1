/*
 * Maps channel names to build define symbols, exits through native code, and runs form-encoded
 * HTTP POST exchanges with a remote platform as Unity coroutines. Each request coroutine builds a
 * WWWForm from config, device info and the shared LoginModel singleton, posts it, polls until a
 * body arrives, then splits the reply on ':' and requires an OK first field plus a minimum field
 * count. FeiDouGetData writes the second reply field into LoginModel.ip. The registration, start
 * and login reports read that ip before falling back to the device's IPv4 address, so running
 * FeiDouGetData first changes the ip those later requests send. Only RegisterFeiDouBeforeLogin
 * hands results back to its caller, through callbacks.
 */
namespace com.bribevex.ChannelSDK
{
	using com.bribevex.Common;
	using com.bribevex.Context.Game.Login;
	using com.bribevex.nativecode;
	using com.bribevex.SDK;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.Networking;

	/// <summary>
	/// The request methods return IEnumerator, so their bodies do not run until a Unity component
	/// drives them, for example with StartCoroutine.
	/// </summary>
	public static class ChannelSDKInterfaceGlobal
	{
		/// <summary>
		/// Pairs a channel with the scripting define symbol used for it; being a struct, a
		/// dictionary lookup yields a copy, so changing DefineSymbol on a result leaves the stored
		/// entry unchanged.
		/// </summary>
		public struct ChannelSDK
		{
			public string DefineSymbol;

			public ChannelSDK(string defineSymbol)
			{
				this.DefineSymbol = defineSymbol;
			}
		}

		public const int DefaultChannelId = 1;

		/// <summary>
		/// Assigned "Default" in the static constructor; it is not a key of ChannelSDKDict, whose
		/// only entry is AndroidDefault.
		/// </summary>
		public static readonly string DefaultChannelName;

		/// <summary>
		/// Filled once in the static constructor and read only by GetChannelSDKDefineSymbol; entry
		/// order matters because unknown names fall back to the first entry.
		/// </summary>
		private static readonly Dictionary<string, ChannelSDK> ChannelSDKDict;

		static ChannelSDKInterfaceGlobal()
		{
			ChannelSDKInterfaceGlobal.DefaultChannelName = "Default";
			Dictionary<string, ChannelSDK> dictionary = new Dictionary<string, ChannelSDK>();
			dictionary.Add("AndroidDefault", new ChannelSDK("CHANNEL_SDK_DEFAULT"));
			ChannelSDKInterfaceGlobal.ChannelSDKDict = dictionary;
		}

		/// <summary>
		/// Unknown names get the first entry's symbol, so with the current table both
		/// "AndroidDefault" and "Anything" yield "CHANNEL_SDK_DEFAULT"; a null channelName makes
		/// ContainsKey throw ArgumentNullException.
		/// </summary>
		public static string GetChannelSDKDefineSymbol(string channelName)
		{
			if (ChannelSDKInterfaceGlobal.ChannelSDKDict.ContainsKey(channelName))
			{
				return ChannelSDKInterfaceGlobal.ChannelSDKDict[channelName].DefineSymbol;
			}
			if (ChannelSDKInterfaceGlobal.ChannelSDKDict.Count > 0)
			{
				return ContainerUtils.First<KeyValuePair<string, ChannelSDKInterfaceGlobal.ChannelSDK>>(ChannelSDKInterfaceGlobal.ChannelSDKDict).Value.DefineSymbol;
			}
			// Reached only when the table is empty; callers then get an empty string rather than
			// an exception.
			LogManager.LogWarning(new object[]
			{
				"GetChannelSDKDefineSymbol : ChannelSDKDict is empty!!"
			});
			return string.Empty;
		}

		public static void Exit()
		{
			NativeCodeGlobalInterface.Exit();
		}

		/// <summary>
		/// Posts a third-party registration and reports the outcome through exactly one of the two
		/// callbacks. succeedAction receives two fields from
		/// a colon-separated "OK" reply that has at least four fields.
		/// </summary>
		public static IEnumerator RegisterFeiDouBeforeLogin(string account, Action<string, string> succeedAction, Action failAction)
		{
			// The f field is added only when the package name is non-empty and maps to an AppInfo
			// entry; otherwise the request is sent without it.
			WWWForm form = new WWWForm();
			form.AddField("timestamp", SystemTimeManager.GetTimeStampBeforeGetServerTime().ToString());
			string packageName = NativeCodeGlobalInterface.GetPackageName();
			if (packageName != null && packageName != string.Empty) {
				AppInfoConfig.AppInfo appInfo = ConfigManager.AppInfoConfig.GetAppByBundleID(packageName.Trim());
				if (appInfo != null) {
					form.AddField("f", appInfo.FValue);
				}
			}
			form.AddField("thirdaccount", account);
			form.AddField("backinfo", "TouTiaoSDK");
			// A non-empty LoginModel ip, such as one stored by FeiDouGetData, wins; only a null or
			// empty value triggers the local IPv4 lookup.
			string ip = Singleton<LoginModel>.Instance.ip;
			if (string.IsNullOrEmpty(ip)) {
				ip = UnitySingletonPersistent<PlatformDevice>.Instance.GetIp(PlatformDevice.ADDRESSFAM.IPv4);
			}
			// The SDK-supplied version is sent as is, while the Android fallback is lowercased, so
			// the casing of appversion depends on its source.
			string appversion = Singleton<LoginModel>.Instance.SDKData.version;
			if (string.IsNullOrEmpty(appversion)) {
				appversion = com.bribevex.Common.Version.GetAndroidAppVersion().ToLower();
			}
			form.AddField("ip", ip);
			form.AddField("appversion", appversion);
			form.AddField("gameid", ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegGameId);
			if (!string.IsNullOrEmpty(UnitySingletonPersistent<PlatformDevice>.Instance.Platform)) {
				form.AddField("device", UnitySingletonPersistent<PlatformDevice>.Instance.Platform.ToLower());
			}
			// DeviceModel, OperatingSystem and Udid are lowercased with no check, so each must be
			// non-null here, unlike Platform, which is omitted when empty.
			form.AddField("devicetype", UnitySingletonPersistent<PlatformDevice>.Instance.DeviceModel.ToLower());
			form.AddField("deviceversion", UnitySingletonPersistent<PlatformDevice>.Instance.OperatingSystem.ToLower());
			form.AddField("deviceudid", UnitySingletonPersistent<PlatformDevice>.Instance.Udid.ToLower());
			UnityWebRequest www = UnityWebRequest.Post("https://api.feidou.com/client.thirdreg.php", form);
			yield return www.Send();
			// Only transport failures end the coroutine here; an HTTP error status is not a
			// network error and still reaches the reply parsing below.
			if (www.isNetworkError) {
				LogManager.LogWarning(new object[] { "飞豆平台登陆失败", www.error });
				failAction();
				yield break;
			}
			string content;
			// This loop polls one frame at a time until the body is non-empty or the request is
			// done, so a reply with an empty body reaches the "OK" check below and calls failAction.
			do {
				yield return null;
				content = www.downloadHandler.text;
			} while (!www.isDone && string.Empty.Equals(content));
			LogManager.LogWarning(new object[] { "register report", content });
			// ToUpper makes the OK check case-insensitive, so "ok:1:abc:xyz" calls
			// succeedAction("abc", "xyz"), while "OK:1:abc" has three fields and calls failAction.
			string[] textDatas = content.Split(':');
			if (textDatas.Length <= 0)
			{
				LogManager.LogWarning(new object[] { "飞豆平台注册失败，返回结果长度为0！" });
				failAction();
			}
			else if (!"OK".Equals(textDatas[0].ToUpper()))
			{
				LogManager.LogWarning(new object[] { "飞豆平台注册失败，返回值不OK！" });
				failAction();
			}
			else if (textDatas.Length < 4)
			{
				LogManager.LogWarning(new object[] { "飞豆平台注册失败，返回值虽然OK，但是解析出来的东西和它的文档不符！" });
				failAction();
			}
			else
			{
				succeedAction(textDatas[2], textDatas[3]);
			}
		}

		/// <summary>
		/// Sends the same app, device, ip and version fields as registration but no account; the
		/// outcome is only logged.
		/// </summary>
		public static IEnumerator FeiDouStartClientReport()
		{
			WWWForm form = new WWWForm();
			form.AddField("timestamp", SystemTimeManager.GetTimeStampBeforeGetServerTime().ToString());
			string packageName = NativeCodeGlobalInterface.GetPackageName();
			if (packageName != null && packageName != string.Empty) {
				AppInfoConfig.AppInfo appInfo = ConfigManager.AppInfoConfig.GetAppByBundleID(packageName.Trim());
				if (appInfo != null) {
					form.AddField("f", appInfo.FValue);
				}
			}
			int thirdRegGameId = ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegGameId;
			form.AddField("gameid", thirdRegGameId);
			if (!string.IsNullOrEmpty(UnitySingletonPersistent<PlatformDevice>.Instance.Platform)) {
				form.AddField("device", UnitySingletonPersistent<PlatformDevice>.Instance.Platform.ToLower());
			}
			form.AddField("devicetype", UnitySingletonPersistent<PlatformDevice>.Instance.DeviceModel.ToLower());
			form.AddField("deviceversion", UnitySingletonPersistent<PlatformDevice>.Instance.OperatingSystem.ToLower());
			form.AddField("deviceudid", UnitySingletonPersistent<PlatformDevice>.Instance.Udid.ToLower());
			string ip = Singleton<LoginModel>.Instance.ip;
			if (string.IsNullOrEmpty(ip)) {
				ip = UnitySingletonPersistent<PlatformDevice>.Instance.GetIp(PlatformDevice.ADDRESSFAM.IPv4);
			}
			string appversion = Singleton<LoginModel>.Instance.SDKData.version;
			if (string.IsNullOrEmpty(appversion)) {
				appversion = com.bribevex.Common.Version.GetAndroidAppVersion().ToLower();
			}
			form.AddField("ip", ip);
			form.AddField("appversion", appversion);
			// The timestamp in this log is read again, so it can differ from the one already
			// placed in the form.
			LogManager.LogWarning(new object[] { "FeiDouStartClientReport.form:",
				"(", SystemTimeManager.GetTimeStampBeforeGetServerTime().ToString(), ")",
				"(", ip, ")",
				"(", thirdRegGameId, ")",
				"(", UnitySingletonPersistent<PlatformDevice>.Instance.DeviceModel.ToLower(), ")",
				"(", UnitySingletonPersistent<PlatformDevice>.Instance.OperatingSystem.ToLower(), ")",
				"(", UnitySingletonPersistent<PlatformDevice>.Instance.Udid.ToLower(), ")",
				"(", appversion, ")" });
			UnityWebRequest www = UnityWebRequest.Post("https://api.feidou.com/client.starts.php", form);
			yield return www.Send();
			if (www.isNetworkError) {
				LogManager.LogWarning(new object[] { "飞豆平台启动汇报失败", www.error });
				yield break;
			}
			string content;
			// An empty body once the request is done still falls through to parsing and is logged
			// as not OK.
			do {
				yield return null;
				content = www.downloadHandler.text;
			} while (!www.isDone && string.Empty.Equals(content));
			LogManager.LogWarning(new object[] { "start report", content });
			string[] textDatas = content.Split(':');
			// An OK reply needs at least one more field, so "OK:7" logs success while a bare "OK"
			// is logged as malformed.
			if (textDatas.Length <= 0)
			{
				LogManager.LogWarning(new object[] { "飞豆平台启动汇报失败，返回结果长度为0！" });
			}
			else if (!"OK".Equals(textDatas[0].ToUpper()))
			{
				LogManager.LogWarning(new object[] { "飞豆平台启动汇报失败，返回值不OK！" });
			}
			else if (textDatas.Length < 2)
			{
				LogManager.LogWarning(new object[] { "飞豆平台启动汇报失败，返回值虽然OK，但是解析出来的东西和它的文档不符！" });
			}
			else
			{
				LogManager.LogWarning(new object[] { "启动汇报" });
			}
		}

		/// <summary>
		/// Sends credentials, server id and an MD5 sign over the key fields; like the start report
		/// it only logs the outcome.
		/// </summary>
		public static IEnumerator FeiDouLoginReport(string username, string password)
		{
			WWWForm form = new WWWForm();
			// Captured once because the same string goes into both the form and the sign, so the
			// two cannot disagree.
			string timestamp = SystemTimeManager.GetTimeStampBeforeGetServerTime().ToString();
			form.AddField("timestamp", timestamp);
			int thirdRegGameId = ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegGameId;
			form.AddField("gameid", thirdRegGameId);
			LogManager.LogWarning(new object[] { "Login:gameId=" + thirdRegGameId });
			int thirdRegServerId = ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegServerId;
			form.AddField("serverid", thirdRegServerId);
			form.AddField("username", username);
			form.AddField("password", password);
			form.AddField("logintype", 1);
			if (!string.IsNullOrEmpty(UnitySingletonPersistent<PlatformDevice>.Instance.Platform))
			{
				form.AddField("device", UnitySingletonPersistent<PlatformDevice>.Instance.Platform.ToLower());
				LogManager.LogWarning(new object[] { "Login:device=" + UnitySingletonPersistent<PlatformDevice>.Instance.Platform.ToLower() });
			}
			form.AddField("devicetype", UnitySingletonPersistent<PlatformDevice>.Instance.DeviceModel.ToLower());
			form.AddField("deviceversion", UnitySingletonPersistent<PlatformDevice>.Instance.OperatingSystem.ToLower());
			form.AddField("deviceudid", UnitySingletonPersistent<PlatformDevice>.Instance.Udid.ToLower());
			string ip = Singleton<LoginModel>.Instance.ip;
			if (string.IsNullOrEmpty(ip))
			{
				ip = UnitySingletonPersistent<PlatformDevice>.Instance.GetIp(PlatformDevice.ADDRESSFAM.IPv4);
			}
			string appversion = Singleton<LoginModel>.Instance.SDKData.version;
			if (string.IsNullOrEmpty(appversion)) {
				appversion = com.bribevex.Common.Version.GetAndroidAppVersion().ToLower();
			}
			form.AddField("ip", ip);
			LogManager.LogWarning(new object[] { "Login:ip=" + ip });
			form.AddField("appversion", appversion);
			LogManager.LogWarning(new object[] { "Login:version=" + appversion });
			// Timestamp + username + ip + gameid + serverid + password + logintype + key
			string thirdRegKey = ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegKey;
			string sign = StringUtils.GetMD5(timestamp + username + ip + thirdRegGameId + thirdRegServerId + password + "1" + thirdRegKey);
			form.AddField("sign", sign);
			UnityWebRequest www = UnityWebRequest.Post("https://api.feidou.com/local.login.php", form);
			yield return www.Send();
			if (www.isNetworkError)
			{
				LogManager.LogWarning(new object[] { "飞豆平台登录汇报失败", www.error });
				yield break;
			}
			string content;
			do {
				yield return null;
				content = www.downloadHandler.text;
			} while (!www.isDone && string.Empty.Equals(content));
			LogManager.LogWarning(new object[] { "login report", content });
			string[] textDatas = content.Split(':');
			// A reply with six or more fields after OK leads to no further action beyond the raw
			// reply already logged.
			if (textDatas.Length <= 0)
			{
				LogManager.LogWarning(new object[] { "飞豆平台登录汇报失败，返回结果长度为0！" });
			}
			else if (!"OK".Equals(textDatas[0].ToUpper()))
			{
				LogManager.LogWarning(new object[] { "飞豆平台登录汇报失败，返回值不OK！" });
			}
			else if (textDatas.Length < 6)
			{
				LogManager.LogWarning(new object[] { "飞豆平台登录汇报失败，返回值虽然OK，但是解析出来的东西和它的文档不符！" });
			}
		}

		/// <summary>
		/// Posts a fixed loopback ip with type "ip"; a valid reply's second field becomes
		/// LoginModel.ip, which the other three requests then send instead of the device's IPv4
		/// address.
		/// </summary>
		public static IEnumerator FeiDouGetData()
		{
			WWWForm form = new WWWForm();
			string timestamp = SystemTimeManager.GetTimeStampBeforeGetServerTime().ToString();
			form.AddField("timestamp", timestamp);
			int thirdRegGameId = ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegGameId;
			form.AddField("gameid", thirdRegGameId);
			form.AddField("ip", "127.0.0.1");
			form.AddField("type", "ip");
			string packageName = NativeCodeGlobalInterface.GetPackageName();
			LogManager.LogWarning(new object[] { "get data packageName:", packageName });
			if (packageName != null && packageName != string.Empty) {
				AppInfoConfig.AppInfo appInfo = ConfigManager.AppInfoConfig.GetAppByBundleID(packageName.Trim());
				LogManager.LogWarning(new object[] { "get data packageName:", appInfo });
				if (appInfo != null) {
					LogManager.LogWarning(new object[] { "get data f:", appInfo.FValue });
					form.AddField("f", appInfo.FValue);
					LogManager.LogWarning(new object[] { "Login:timestamp=" + timestamp });
				}
			}
			UnityWebRequest www = UnityWebRequest.Post("https://api.feidou.com/client.getdata.php", form);
			yield return www.Send();
			if (www.isNetworkError)
			{
				LogManager.LogWarning(new object[] { "飞豆平台获取数据失败", www.error });
				yield break;
			}
			string content;
			do {
				yield return null;
				content = www.downloadHandler.text;
			} while (!www.isDone && string.Empty.Equals(content));
			LogManager.LogWarning(new object[] { "getdata ", content });
			string[] textDatas = content.Split(':');
			if (textDatas.Length <= 0)
			{
				LogManager.LogWarning(new object[] { "飞豆平台获取数据失败，返回结果长度为0！" });
			}
			else if (!"OK".Equals(textDatas[0].ToUpper()))
			{
				LogManager.LogWarning(new object[] { "飞豆平台获取数据失败，返回值不OK！" });
			}
			else if (textDatas.Length < 2)
			{
				LogManager.LogWarning(new object[] { "飞豆平台获取数据失败，返回值虽然OK，但是解析出来的东西和它的文档不符！" });
			}
			else
			{
				// For the reply "OK:abc" this sets ip to "abc"; fields after the second are
				// ignored.
				Singleton<LoginModel>.Instance.ip = textDatas[1];
			}
		}
	}
}
