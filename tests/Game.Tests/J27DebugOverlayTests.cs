using com.bribevex;
using com.bribevex.Common;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class J27DebugOverlayTests
    {
        private readonly GameFixture _game;

        public J27DebugOverlayTests(GameFixture game)
        {
            _game = game;
        }

        [Fact]
        public void TwoFingerTapsInFourSecondsToggleTheOverlayOnlyWhenTheClientConfigEnablesDebug()
        {
            Assert.True(_game.BootCompleted, GameFixture.Screen());
            var debug = Object.FindObjectOfType<ClientDebug>();
            var parts = new Behaviour[] { debug.GetComponent<ShowLog>(), debug.GetComponent<DebugSetting>(), debug.GetComponent<WFPS>() };
            var config = ManagerMediator.ConfigManager.ClientConfig;
            Assert.All(parts, p => Assert.False(p.enabled));

            Taps(11, 0f);
            Assert.All(parts, p => Assert.False(p.enabled));

            config.IsEnableDebug = true;
            try
            {
                Taps(11, 0.5f);
                Assert.All(parts, p => Assert.False(p.enabled));

                Taps(11, 0f);
                Assert.All(parts, p => Assert.True(p.enabled));
                Assert.True(GameFixture.WaitUntil(() => ((WFPS)parts[2]).FPS > 0, 2));

                Taps(11, 0f);
                Assert.All(parts, p => Assert.False(p.enabled));
            }
            finally
            {
                config.IsEnableDebug = false;
            }
        }

        private static void Taps(int count, float gap)
        {
            for (int i = 0; i < count; i++)
            {
                InputFeed.TwoFingerTap(new Vector2(20, 20), new Vector2(60, 20));
                Assert.True(GameFixture.WaitUntil(() => !InputFeed.Pending, 1));
                if (gap > 0)
                {
                    GameFixture.Do("wait " + gap.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            }
        }
    }
}
