/*
 * Runs the login flow through the Login screen, the channel SDK calls recorded on AndroidDevice,
 * and SDK callbacks sent through the fixture. It checks the server name from the server list, the
 * affiche download, the account and server saved after login, and the UI stack after a quit. It
 * then tries the relogin message box both ways: one button cancels, and the other returns to
 * Login. The test ends logged in on IdiomMain, the state that later tests in the collection
 * expect.
 */
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context.Game.Login;
using com.bribevex.Context.UI;
using Stubs.Servers;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J26: the login screen shows the record's server from the server list and loads the affiche;
    /// a guest login goes to the channel SDK, whose callback enters the game (account and server
    /// saved, the main screen shown); quitting from the login logs out and opens the login again.
    /// </summary>
    [Collection("Game")]
    public class J26LoginTests
    {
        /// <summary>
        /// The same login callback is sent three times: after the guest login, after quitting, and
        /// after confirming relogin.
        /// </summary>
        private const string LoginCallback = "send AllSDKCallBack OnSDKCallBack {\"result\":true,\"action\":\"login\",\"userId\":\"guest_j26\",\"platform\":\"\"}";

        public J26LoginTests(GameFixture game)
        {
        }

        [Fact]
        public void AGuestLoginThroughTheChannelSdkEntersTheGameAndQuittingOpensTheLoginAgain()
        {
            ManagerMediator.GameRecord.Save();
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.Login });
            // Server 1 is the record's server, and its name comes from the server list.
            Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().Contains("Login(Clone)/ServerView/SeverName: 1区 成语大会"), 3), GameFixture.Screen());
            Assert.True(GameFixture.WaitUntil(() => ManagerMediator.ConfigManager.AfficheConfig.GetBeforeLoginNoticeInfos[0].Name == "更新公告", 3));
            // The affiche notice checked above must have been fetched from the server with status
            // 200.
            Assert.Contains(StandInServer.Requests, r => r.Path == "/download/affiche/affiche.json" && r.Status == 200);

            GameFixture.Do("click Login(Clone)/NormalLoginView/GuestLogin");
            // Guest login only calls the SDK. The game is entered when the callback is sent next.
            Assert.Contains(AndroidDevice.Calls, c => c.Member == "callSdkMethod" && c.ToString().Contains("login, {\"autologin\":\"false\",\"yybtype\":\"0\"}"));
            GameFixture.Do(LoginCallback);
            Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().Contains("IdiomMain (IdiomMain(Clone))") && !GameFixture.Screen().Contains("Login"), 3), GameFixture.Screen());
            Assert.Equal("guest_j26", ManagerMediator.GameRecord.System.LastAccount);
            Assert.Equal(1, ManagerMediator.GameRecord.System.LastServerId);
            // Checked on a freshly made GameRecord rather than the live one, to show the SDK user
            // id was stored.
            Assert.Equal("guest_j26", new GameRecord().Account.SDKData.userId);

            // Quitting logs out through the SDK and opens Login over IdiomMain, with both kept on
            // the full-screen stack.
            Singleton<LoginSignalManager>.Instance.CommandSignalManager.LoginQuitGameSignal.Dispatch();
            Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().Contains("Login (Login(Clone))"), 3), GameFixture.Screen());
            Assert.Contains(AndroidDevice.Calls, c => c.Member == "callSdkMethod" && c.ToString().Contains("logout"));
            Assert.Equal(new[] { UIDefine.Name.IdiomMain, UIDefine.Name.Login }, Singleton<UIModel>.Instance.FullScreenUINames);

            GameFixture.Do(LoginCallback);
            Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().Contains("IdiomMain (IdiomMain(Clone))") && !GameFixture.Screen().Contains("Login"), 3), GameFixture.Screen());

            var relogin = Singleton<LoginSignalManager>.Instance.CommandSignalManager.ShowReloginMessageBoxSignal;
            relogin.Dispatch();
            Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().Contains("MessageBox(Clone)/Panel/TipText: 确定要进行此操作吗？"), 3), GameFixture.Screen());
            // The left button closes the box with no login screen.
            GameFixture.Do("click MessageBox(Clone)/Panel/LeftButton");
            Assert.True(GameFixture.WaitUntil(() => !GameFixture.Screen().Contains("MessageBox"), 2), GameFixture.Screen());
            Assert.DoesNotContain("Login", GameFixture.Screen());
            relogin.Dispatch();
            Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().Contains("MessageBox (MessageBox(Clone))"), 3), GameFixture.Screen());
            GameFixture.Do("wait 0.2");
            // The right button closes the box and opens Login, and the callback that follows logs
            // in again.
            GameFixture.Do("click MessageBox(Clone)/Panel/RightButton");
            Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().Contains("Login (Login(Clone))") && !GameFixture.Screen().Contains("MessageBox"), 3), GameFixture.Screen());
            GameFixture.Do(LoginCallback);
            Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().Contains("IdiomMain (IdiomMain(Clone))") && !GameFixture.Screen().Contains("Login"), 3), GameFixture.Screen());
        }
    }
}
