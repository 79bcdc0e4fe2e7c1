/*
 * Toggles the debug overlay with two-finger taps and reads the enabled flag of the three Behaviour
 * components on ClientDebug. Taps do nothing while ClientConfig.IsEnableDebug is false, and they
 * also do nothing when spread too far apart in time. Eleven quick taps switch the parts on and
 * eleven more switch them off. While the overlay is on, the test sends a GM scene change and
 * returns to Hall, and it sets the config flag back in finally.
 */
using System.Reflection;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context.Game.Scene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class J27DebugOverlayTests
    {
        /// <summary>
        /// Kept only so the test can check BootCompleted.
        /// </summary>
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
            // ShowLog, DebugSetting and WFPS make up the overlay, and they are all switched
            // together.
            var parts = new Behaviour[] { debug.GetComponent<ShowLog>(), debug.GetComponent<DebugSetting>(), debug.GetComponent<WFPS>() };
            var config = ManagerMediator.ConfigManager.ClientConfig;
            Assert.All(parts, p => Assert.False(p.enabled));

            Taps(11, 0f);
            Assert.All(parts, p => Assert.False(p.enabled));

            config.IsEnableDebug = true;
            try
            {
                // Eleven taps half a second apart span five seconds or more, which is longer than
                // the window, so nothing changes.
                Taps(11, 0.5f);
                Assert.All(parts, p => Assert.False(p.enabled));

                Taps(11, 0f);
                Assert.All(parts, p => Assert.True(p.enabled));
                // FPS becomes positive only once the enabled WFPS has measured frames.
                Assert.True(GameFixture.WaitUntil(() => ((WFPS)parts[2]).FPS > 0, 2));
                var scene = Singleton<SceneModel>.Instance;
                // Invokes the private SendGMCmd through reflection. "changescene 2" must end in a
                // Login-type scene.
                typeof(DebugSetting).GetMethod("SendGMCmd", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(parts[1], new object[] { "changescene 2" });
                Assert.True(GameFixture.WaitUntil(() => !scene.IsChangeScene && scene.CurrentSceneType == SceneType.Login, 5), GameFixture.Screen());
                // Returns to Hall, so later tests keep the main scene.
                Singleton<SceneSignalManager>.Instance.CommandSignalManager.ChangeSceneSignal.Dispatch(new ChangeSceneCommand.CommandParam { SceneId = SceneId.Hall, IsReturnToOldScene = true });
                Assert.True(GameFixture.WaitUntil(() => !scene.IsChangeScene && scene.CurrentSceneType == SceneType.Hall, 5), GameFixture.Screen());

                Taps(11, 0f);
                Assert.All(parts, p => Assert.False(p.enabled));
            }
            finally
            {
                // Restored in finally, because the config object is shared with every later test.
                config.IsEnableDebug = false;
            }
        }

        /// <summary>
        /// Sends count two-finger taps, waiting gap seconds after each one when gap is positive.
        /// </summary>
        private static void Taps(int count, float gap)
        {
            for (int i = 0; i < count; i++)
            {
                GameFixture.Do("tap2");
                if (gap > 0)
                {
                    // Uses the invariant culture, so the fixture always receives a decimal point,
                    // whatever culture the machine uses.
                    GameFixture.Do("wait " + gap.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            }
        }
    }
}
