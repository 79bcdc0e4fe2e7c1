/*
 * Receives the iOS native layer's JSON result messages, parses them into SDKData and applies
 * successful init, login and logout results to AllIOSSDKManager and LoginModel. OnSDKCallBack
 * switches on the action string and calls DoInit, DoLogin or DoLogout. Failures and IAP
 * notifications are only logged. GetPlatformId maps platform strings to IOSPlatform and falls back
 * to IOSAPPSTORE.
 */
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.Context.Game.Login;
using com.bribevex.ChannelSDK;

public class AllIOSSDKCallBack : MonoBehaviour {

	public static void OnSDKCallBack(string result) {
		LogManager.LogError("OnIOSSDKCallBack", result);
		SDKData sdkData = JsonUtility.FromJson<SDKData>(result);
		// The payload is stored before the result check, so LoginModel.SDKData holds the latest
		// message even when that message reports failure.
		Singleton<LoginModel>.Instance.SDKData = sdkData;
		if (sdkData.result) {
			switch (sdkData.action) {
                case "init":
                    LogManager.LogError("SDK return success ： ", sdkData.action);
                    DoInit(sdkData.platform);
                    break;
                case "login":
					LogManager.LogError ("login return success ： ", sdkData.action);
					DoLogin(sdkData);
					break;
                case "logout":
                    LogManager.LogError ("logout return success ： ", sdkData.action);
                    DoLogout();
                    break;
                case "IAPNotification":
					LogManager.LogError ("IAPNotification return success ： ", sdkData.action);
					break;
				default:
					LogManager.LogError ("ios return error : have not deal with the action : ", sdkData.action);
					break;
			}
		} else {
			switch (sdkData.action) {
                case "IAPNotification":
					LogManager.LogError ("IAPNotification return fail ： ", sdkData.action + " : ", result);
					break;
				default:
					LogManager.LogError ("ios return failed : " + sdkData.action + " : ", result);
					break;
			}
		}
	}

    private static void DoInit(string platform)
    {
        // An empty or missing platform leaves PlatformId unchanged rather than letting
        // GetPlatformId fall back to IOSAPPSTORE.
        if (platform != null && platform != string.Empty)
        {
            AllIOSSDKManager.PlatformId = GetPlatformId(platform);
        }
    }

    public static void DoLogin(SDKData d)
    {
        Singleton<LoginModel>.Instance.AccountId = d.userId;
        // The SDK result carries only a user id, so any stored password is cleared. haveLogin is
        // set before the signal, so its handlers already see the logged-in state.
        Singleton<LoginModel>.Instance.Password = string.Empty;
        AllIOSSDKManager.PlatformId = GetPlatformId(d.platform);
        AllIOSSDKManager.haveLogin = true;
        Singleton<LoginSignalManager>.Instance.CommandSignalManager.LoginEnterSignal.Dispatch(false);
    }

    /// <summary>
    /// Unknown and null strings both reach default, so "quick" gives IOSQUICK but "foo" or null
    /// gives IOSAPPSTORE.
    /// </summary>
    private static IOSPlatform GetPlatformId(string platform) {
        switch (platform) {
            case "appstore":
                return IOSPlatform.IOSAPPSTORE;
            case "quick":
                return IOSPlatform.IOSQUICK;
            default:
                return IOSPlatform.IOSAPPSTORE;
        }
    }

    private static void DoLogout()
    {
        LogManager.LogWarning("DoLogout");
        Singleton<LoginSignalManager>.Instance.CommandSignalManager.ReloginSignal.Dispatch();
    }

}
