/*
 * Feeds JSON callbacks into the channel SDK entry point through the fixture's send command and
 * checks the game state and the calls recorded on AndroidDevice. The first test covers version
 * info, a reward, logout, login on another platform, a charge and an IAP notice, and at the end it
 * restores the original account. The other tests check ad readiness and callbacks on
 * TuoKeADManager and on the static IdiomSDKManager, including how the interstitial counter works
 * against the app's ad rate.
 */
using System.Linq;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.Context.Game.Login;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class J22ChannelSdkAndAdsTests
    {
        public J22ChannelSdkAndAdsTests(GameFixture game)
        {
        }

        [Fact]
        public void SdkCallbacksRunTheirHandlersAndSdkCallsReachTheDevice()
        {
            var login = Singleton<LoginModel>.Instance;
            // Keeps the current account, so the test can log back into it at the end and leave the
            // shared login state as it found it.
            var account = login.AccountId;

            Callback("{\"result\":true,\"action\":\"appVersion\",\"version\":\"1.0.2\",\"ip\":\"10.1.2.3\"}");
            Assert.Equal("1.0.2", login.SDKData.version);

            var gold = Singleton<IdiomModel>.Instance.Gold;
            // A tuiaReward of 88 shows the reward popup and sends an event to the device whose id
            // is HuDongAD and whose value is 88.
            Callback("{\"result\":true,\"action\":\"tuiaReward\",\"gold\":88}");
            Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().Contains("IdiomGetSomethingSuccess(Clone)/Panel/Value: ×88"), 3), GameFixture.Screen());
            Assert.Contains(DeviceCalls(), c => c.Contains("\"id\":\"HuDongAD\"") && c.Contains("\"value\":\"88\""));
            GameFixture.Do("click IdiomGetSomethingSuccess(Clone)/Panel/Ok");
            Assert.True(GameFixture.WaitUntil(() => !GameFixture.Screen().Contains("IdiomGetSomethingSuccess"), 3), GameFixture.Screen());
            // Checked after the popup is dismissed. If Gold was 100 before, it must be 188 now.
            Assert.Equal(gold + 88, Singleton<IdiomModel>.Instance.Gold);

            Callback("{\"result\":true,\"action\":\"logout\"}");
            Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().Contains("Login"), 3), GameFixture.Screen());
            Assert.Equal(string.Empty, login.AccountId);
            // A login with platform "yyb" sets the account and maps the platform to Platform.YYB,
            // and then the game moves from Login to IdiomMain.
            Callback("{\"result\":true,\"action\":\"login\",\"userId\":\"sdk-user-7\",\"platform\":\"yyb\"}");
            Assert.Equal("sdk-user-7", login.AccountId);
            Assert.Equal(Platform.YYB, AllSDKManager.PlatformId);
            Assert.True(GameFixture.WaitUntil(() => !GameFixture.Screen().Contains("Login (") && GameFixture.Screen().Contains("IdiomMain"), 3), GameFixture.Screen());
            // Logs back in as the saved account with an empty platform, which maps to
            // Platform.NONE.
            Callback("{\"result\":true,\"action\":\"login\",\"userId\":\"" + account + "\",\"platform\":\"\"}");
            Assert.Equal(Platform.NONE, AllSDKManager.PlatformId);

            // Charge sends a callSdkMethod "charge" call that carries the order id as orderID.
            AllSDKManager.Charge("order-1", "gold", "1", "2", "6", "cb");
            Assert.Contains(DeviceCalls(), c => c.Contains("callSdkMethod") && c.Contains("charge") && c.Contains("\"orderID\":\"order-1\""));
            gold = Singleton<IdiomModel>.Instance.Gold;
            // An IAPNotification for this order leaves Gold unchanged.
            Callback("{\"result\":true,\"action\":\"IAPNotification\",\"productName\":\"gold\",\"orderId\":\"order-1\"}");
            Assert.Equal(gold, Singleton<IdiomModel>.Instance.Gold);
        }

        [Fact]
        public void TuoKeAdsAreReadyAndRewardedThroughTheSdkCallback()
        {
            var tuoKe = new TuoKeADManager();
            // Loading only asks the device to load the reward ad. The ad counts as ready only
            // after the "loaded" callback arrives.
            tuoKe.loadVideo();
            Assert.False(tuoKe.isVideoReady());
            Assert.Contains(DeviceCalls(), c => c.Contains("showTuoKeAD") && c.Contains("\"key\":\"reward\"") && c.Contains("\"value\":\"load\""));
            Callback("{\"result\":true,\"action\":\"TuoKeCallback\",\"key\":\"reward\",\"value\":\"loaded\"}");
            Assert.True(tuoKe.isVideoReady());

            var rewarded = 0;
            // The reward action runs once, on the "reward" callback.
            tuoKe.showVideo(() => rewarded++, null);
            Callback("{\"result\":true,\"action\":\"TuoKeCallback\",\"key\":\"reward\",\"value\":\"reward\"}");
            Assert.Equal(1, rewarded);

            var closed = 0;
            // Interstitials use the key "inter" where rewarded videos use "reward", with the same
            // load, loaded and show sequence.
            tuoKe.loadInterstitialAd(null);
            Callback("{\"result\":true,\"action\":\"TuoKeCallback\",\"key\":\"inter\",\"value\":\"loaded\"}");
            Assert.True(tuoKe.readyInterstitialAd());
            tuoKe.showInterstitialAd(() => closed++);
            Callback("{\"result\":true,\"action\":\"TuoKeCallback\",\"key\":\"inter\",\"value\":\"closed\"}");
            Assert.Equal(1, closed);
        }

        [Fact]
        public void IdiomSdkManagerAdsPlayThroughTheAdSdkAndCallBack()
        {
            // The video is ready with no load call, and showVideo runs its success action before
            // it returns.
            Assert.True(IdiomSDKManager.isVideoReady());
            int success = 0, fail = 0;
            IdiomSDKManager.showVideo(() => success++, () => fail++);
            Assert.Equal(1, success);
            Assert.Equal(0, fail);
            Assert.True(IdiomSDKManager.isVideoReady());

            IdiomSDKManager.loadBannerAd();
            Assert.True(IdiomSDKManager.readyBannerAd());

            IdiomSDKManager.loadNative();
            Assert.True(IdiomSDKManager.readyNative());
            // Showing a native ad uses up its readiness, and cleanNative followed by loadNative
            // makes it ready again.
            IdiomSDKManager.showNative();
            Assert.False(IdiomSDKManager.readyNative());
            IdiomSDKManager.cleanNative();
            IdiomSDKManager.loadNative();
            Assert.True(IdiomSDKManager.readyNative());

            var rate = ConfigManager.AppInfoConfig.GetAppAdRate();
            // Resets the counter, because every readyInterstitialAd call counts toward the rate.
            // With a rate of 3, calls one and two return false and call three returns true.
            IdiomSDKManager.interstitialCount = 0;
            for (int i = 1; i < rate; i++)
            {
                Assert.False(IdiomSDKManager.readyInterstitialAd());
            }
            Assert.True(IdiomSDKManager.readyInterstitialAd());
            var ended = 0;
            IdiomSDKManager.showInterstitialAd(() => ended++);
            Assert.Equal(1, ended);
            // Showing an interstitial runs the end action once and sets the counter back to zero.
            Assert.Equal(0, IdiomSDKManager.interstitialCount);
        }

        private static void Callback(string json)
        {
            // The send command must return an empty reply. The 0.2-second wait gives the game time
            // to act on the callback before the test checks anything.
            Assert.Equal("", GameFixture.Do("send AllSDKCallBack OnSDKCallBack " + json));
            GameFixture.Do("wait 0.2");
        }

        private static string[] DeviceCalls()
        {
            // Turns each recorded device call into text, so the tests can search it for method
            // names and JSON fields.
            return AndroidDevice.Calls.Select(c => c.ToString()).ToArray();
        }
    }
}
