using com.bribevex.Common;
using com.bribevex.Context.Game.Login;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J18: two seconds after GotoLogin, an install older than the app info's version with
    /// ForceUpdate set shows MessageBox3; its confirm opens the download URL.
    /// </summary>
    [Collection("Game")]
    public class J18ForcedUpdateTests
    {
        public J18ForcedUpdateTests(GameFixture game)
        {
        }

        [Fact]
        public void AnOlderInstallIsToldToUpdateAndConfirmOpensTheDownloadUrl()
        {
            var row = ConfigManager.AppInfoConfig.GetAppByBundleID(Application.identifier);
            var version = row.Version;
            row.Version = "1.0.1";
            try
            {
                Singleton<LoginModel>.Instance.GotoLogin();
                Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().Contains("MessageBox3(Clone)/Panel/Content: " + row.DownloadInfo), 3), GameFixture.Screen());
                GameFixture.Do("click MessageBox3(Clone)/Panel/Confirm");
                Assert.Contains(row.DownloadUrl, Engine.OpenedUrls);
                Assert.True(GameFixture.WaitUntil(() => !GameFixture.Screen().Contains("MessageBox3"), 1), GameFixture.Screen());
            }
            finally
            {
                row.Version = version;
            }
        }
    }
}
