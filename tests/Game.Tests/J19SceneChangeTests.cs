/*
 * Sends ChangeSceneCommand.CommandParam values through the SceneSignalManager's ChangeSceneSignal
 * and watches SceneModel and the screen listing. The test first makes sure the Hall scene with
 * IdiomMain is current, then moves to Login and back again. Each change is complete once
 * SceneModel.IsChangeScene is false and SceneLoading has gone from the screen.
 */
using com.bribevex.Common;
using com.bribevex.Context.Game.Scene;
using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J19: ChangeSceneSignal closes the screens of the old scene, preloads the new one behind
    /// SceneLoading and its progress bar, and a return to the old scene restores its screens.
    /// </summary>
    [Collection("Game")]
    public class J19SceneChangeTests
    {
        /// <summary>
        /// SceneModel is a shared singleton, so the starting scene depends on the tests that ran
        /// before.
        /// </summary>
        private readonly SceneModel _model = Singleton<SceneModel>.Instance;

        public J19SceneChangeTests(GameFixture game)
        {
        }

        [Fact]
        public void ChangingSceneClosesTheScreensShowsTheLoadingProgressAndAReturnRestoresThem()
        {
            // Puts the scene back into Hall with IdiomMain when an earlier test left it elsewhere,
            // so the checks below start from a known state.
            if (_model.CurrentSceneId != SceneId.Hall)
            {
                Change(new ChangeSceneCommand.CommandParam { SceneId = SceneId.Hall, UIName = UIDefine.Name.IdiomMain });
                Assert.True(GameFixture.WaitUntil(() => !_model.IsChangeScene, 3));
            }

            Change(new ChangeSceneCommand.CommandParam { SceneId = SceneId.Login });
            // Within one second, the loading screen must be up and the old scene's IdiomMain
            // already closed.
            Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().Contains("SceneLoading") && !GameFixture.Screen().Contains("IdiomMain"), 1), GameFixture.Screen());
            var slider = GameObject.Find("SceneLoading(Clone)/Slider").GetComponent<Slider>();
            // Only checks that the progress bar gets at least halfway. It does not require the bar
            // to reach the end.
            Assert.True(GameFixture.WaitUntil(() => slider.value >= 0.5f, 3));
            Assert.True(GameFixture.WaitUntil(() => !_model.IsChangeScene && !GameFixture.Screen().Contains("SceneLoading"), 3), GameFixture.Screen());
            Assert.Equal(SceneType.Login, _model.CurrentSceneType);
            Assert.DoesNotContain("IdiomMain", GameFixture.Screen());

            // No UIName is given. IsReturnToOldScene alone has to bring IdiomMain back.
            Change(new ChangeSceneCommand.CommandParam { SceneId = SceneId.Hall, IsReturnToOldScene = true });
            Assert.True(GameFixture.WaitUntil(() => !_model.IsChangeScene && !GameFixture.Screen().Contains("SceneLoading"), 3), GameFixture.Screen());
            Assert.Equal(SceneType.Hall, _model.CurrentSceneType);
            Assert.Contains("IdiomMain", GameFixture.Screen());
        }

        /// <summary>
        /// Dispatches straight on the command signal, the same path ChangeSceneSignal callers use.
        /// </summary>
        private static void Change(ChangeSceneCommand.CommandParam param)
        {
            Singleton<SceneSignalManager>.Instance.CommandSignalManager.ChangeSceneSignal.Dispatch(param);
        }
    }
}
