/*
 * Turns the Android SDK's JSON result messages into state changes, signals, UI updates and
 * reports. OnSDKCallBack stores each payload on LoginModel and switches on its action string.
 * Login results set the account and platform on AllSDKManager and dispatch the login signal, and
 * logout dispatches a relogin. Keyboard text goes back through AllSDKManager.SetInputField, and
 * gold rewards open a success UI. DoReport stands apart from the message path:
 * AllSDKManager.InitSDK calls it to start the registration and login report coroutines.
 */
using UnityEngine;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context.Game.Login;
using com.bribevex.nativecode;
using com.bribevex.Context.UI;
using com.bribevex.ChannelSDK;
using com.bribevex.nativecode.android;

public class AllSDKCallBack : MonoBehaviour {

	void Awake() {
	}

	public void OnSDKCallBack(string result) {
		LogManager.LogError("OnSDKCallBack", result);
		SDKData sdkData = JsonUtility.FromJson<SDKData>(result);
		// Stored before the result check, so a failed message also replaces LoginModel.SDKData.
		Singleton<LoginModel>.Instance.SDKData = sdkData;
		if (sdkData.result) {
			switch (sdkData.action) {
                // This handler expects "initsdk", where the iOS handler expects "init". Successful
                // actions not listed here fall to default and are only logged.
                case "initsdk":
                    LogManager.LogError("SDK return success ： ", sdkData.action);
                    DoInit(sdkData.platform);
                    break;
                case "appVersion":
					LogManager.LogError("OnSDKCallBack success ： appVersion="+sdkData.version + ", ip=" + sdkData.ip);
					break;
                case "tuiaReward":
                    LogManager.LogError("TuiA return success ： tuiaReward : gold = ", sdkData.gold);
                    DoAddGold(sdkData.gold);
                    break;
                case "TuoKeCallback":
                    LogManager.LogError("TuoKe return success ： key = "+sdkData.key+", value = "+sdkData.value);
                    TuoKeADManager.callbackHandler(sdkData.key, sdkData.value);
                    break;
				case "login" :
					LogManager.LogError("login return success ： ", sdkData.action);
					DoLogin(sdkData);
					break;
				case "logout" :
					LogManager.LogError("logout return success ： ", sdkData.action);
					DoLogout();
					break;
				case "IAPNotification" :
					LogManager.LogError("charge return success ： ", sdkData.action);
					DoCharge(sdkData.productName, sdkData.orderId);
					break;
                case "YYBPayNotification":
                    DoYYBCharge(sdkData.cpInfo, sdkData.openid, sdkData.paykey, 
                        sdkData.pfkey, sdkData.pf, sdkData.billno, sdkData.type, sdkData.appid);
                    break;
                case "keyboard":
                    LogManager.LogError("keyboard return success ： ", sdkData.text);
                    AllSDKManager.SetInputField(sdkData.text);
                    break;
                case "rotate":
                    DoRotate(sdkData);
                    break;
                default:
					LogManager.LogError("Android return error : have not deal with the action : ", sdkData.action);
					break;
			}
		} else {
			switch (sdkData.action) {
				case "IAPNotification" :
					LogManager.LogError("charge return fail ： ", sdkData.action + " : ", result);
					break;
				default:
					LogManager.LogError("Android return failed : " + sdkData.action + " : ", result);
					break;
			}
		}
	}

    private void DoInit(string platform)
    {
        // Only a non-empty platform updates PlatformId and raises LoginYYBSignal; an empty one
        // would otherwise map to Platform.NONE.
        if (platform != null && platform != string.Empty)
        {
            AllSDKManager.PlatformId = GetPlatformId(platform);
			Singleton<LoginSignalManager>.Instance.ViewSignalManager.LoginYYBSignal.Dispatch();
        }
    }

	private static void DoAddGold(int gold) {
		// Zero or negative amounts are ignored. For gold = 50 the code reports ("reward", "50")
		// and opens the success UI with ShowParams {1, 50f}, passing the amount as a float.
		if (gold > 0) {
            float giveGold = gold;
			AllSDKManager.RewardHudongReport("reward", gold.ToString());
			Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() {
				UIName = UIDefine.Name.IdiomGetSomethingSuccess,
				ShowParams = new object[] {
					1,
					giveGold
				}
			});
		}
	}

    public static void DoReport()
    {
        // StartCoroutine needs a MonoBehaviour instance, which this static method lacks, so
        // coroutines run through ContextEntranceUtils. The client report starts first.
        // Registration then uses the player id and, on success, starts the login report with the
        // username and password it yields; on failure it only logs a warning.
        ContextEntranceUtils.StaticStartCoroutine(ChannelSDKInterfaceGlobal.FeiDouStartClientReport());
        ContextEntranceUtils.StaticStartCoroutine(ChannelSDKInterfaceGlobal.RegisterFeiDouBeforeLogin(jalrorio.RedPacketManager.Instance.playerId.ToString(), (username, password) =>
        {
            ContextEntranceUtils.StaticStartCoroutine(ChannelSDKInterfaceGlobal.FeiDouLoginReport(username, password));

        }, () =>
        {
            LogManager.LogWarning("register fail");

        }));
    }

    public static void DoLogin(SDKData d)
    {
        Singleton<LoginModel>.Instance.AccountId = d.userId;
        // Unlike DoInit, this does not skip an empty value: a null or unknown platform string sets
        // PlatformId to Platform.NONE.
        Singleton<LoginModel>.Instance.Password = string.Empty;
        AllSDKManager.PlatformId = GetPlatformId(d.platform);
		AllSDKManager.haveLogin = true; 
        Singleton<LoginSignalManager>.Instance.CommandSignalManager.LoginEnterSignal.Dispatch(false);
    }

    private static void DoRotate(SDKData d)
    {
        // Only the exact string "1" selects portrait; any other value, including null or "0",
        // gives LandscapeLeft.
        if (d.rotate == "1")
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }
        else
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
    }

	/// <summary>
	/// Matching is case-sensitive and unlisted or null strings map to Platform.NONE, so "mi" gives
	/// Platform.MI but "Mi" gives NONE.
	/// </summary>
	private static Platform GetPlatformId(string platform) {
		switch (platform) {
            case "yyb":
                return Platform.YYB;
            case "uc":
                return Platform.UC;
            case "huawei":
                return Platform.HuaWei;
            case "oppo":
                return Platform.OPPO;
			case "mi":
				return Platform.MI;
            case "meizu":
                return Platform.MeiZu;
            case "vivo":
                return Platform.VIVO;
            case "xiehong":
                return Platform.XIEHONG;
            case "youcheng":
                return Platform.YOUCHENG;
            case "xuanzang":
                return Platform.XUANZANG;
            case "luobo":
                return Platform.LUOBOWAN;
            case "quick":
                return Platform.QUICK;
            default:
				return Platform.NONE;
		}
    }

    private void DoLogout()
    {
        LogManager.LogWarning("DoLogout");
        Singleton<LoginSignalManager>.Instance.CommandSignalManager.ReloginSignal.Dispatch();
        // Clears the wait indicator that AllSDKManager.YYBAutoLogin turns on before an automatic
        // login on this platform.
        if(AllSDKManager.PlatformId == Platform.YYB)
        {
            Singleton<UIModel>.Instance.IsShowWaitServerResponse = false;
        }
    }

    private void DoCharge(string productName, string orderId) {

    }

    private void DoYYBCharge(string cpInfo, string openID, string paykey, string pFkey, 
        string pf, string billno, string type, string appID)
    {
    }


}
