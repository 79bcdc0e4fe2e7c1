using com.bribevex.Common;
using com.bribevex.Context.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J17, UI effects: a prompt sent through ShowPromptSignal flies through UIDynamicEffectManager onto
    /// its layer canvas, shows its text and goes back to the pool when its prefab's life time is over.
    /// </summary>
    [Collection("Game")]
    public class J17UIEffectPromptTests
    {
        public J17UIEffectPromptTests(GameFixture game)
        {
        }

        [Fact]
        public void APromptShowsItsTextAndIsGoneAfterItsTime()
        {
            Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("体力不足");
            Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().Contains("Prompt(Clone)/Text: 体力不足"), 0.2f), GameFixture.Screen());
            GameFixture.Do("wait 1.8");
            Assert.Contains("Prompt(Clone)/Text: 体力不足", GameFixture.Screen());
            Assert.True(GameFixture.WaitUntil(() => !GameFixture.Screen().Contains("体力不足"), 0.4f), GameFixture.Screen());
            Assert.Contains("IdiomMain (IdiomMain(Clone))", GameFixture.Screen());
        }

        [Fact]
        public void AtMostThreePromptsShowAtOnceTheOldestMakingRoom()
        {
            foreach (var text in new[] { "第一条", "第二条", "第三条", "第四条" })
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(text);
            }
            GameFixture.Do("wait 0.2");
            var screen = GameFixture.Screen();
            Assert.DoesNotContain("第一条", screen);
            Assert.Contains("第二条", screen);
            Assert.Contains("第三条", screen);
            Assert.Contains("第四条", screen);
            Assert.True(GameFixture.WaitUntil(() => !GameFixture.Screen().Contains("Prompt"), 2.5f), GameFixture.Screen());
        }
    }
}
