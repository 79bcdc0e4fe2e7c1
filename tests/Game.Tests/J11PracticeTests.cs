/*
 * Plays the daily practice round through the real UI from a role seeded at practice level 1, with
 * no rounds used and a zero use time. Each question's right-answer index is read from the active
 * view so the test can tap the right or wrong button. The tests chain outcomes: six right answers
 * raise the level and show a reward popup, running out of time shows the end panel, and giving up
 * after a wrong answer closes practice. Both of those endings are also asserted to raise the
 * level. Finishing after 61 seconds raises the level with no popup.
 */
using System;
using System.Linq;
using com.bribevex;
using com.bribevex.Context.Game.Idiom;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// J11: IdiomActivity → IdiomXiuLian, a round of the day: right answers count, a wrong one
    /// opens IdiomXiuLianExplain (retry by video, or give up through IdiomXiuLianCloseTiShi), the
    /// round's time running out opens IdiomXiuLianEnd, all right raises the practice level and
    /// opens the chest.
    /// </summary>
    [Collection("Game")]
    public class J11PracticeTests : IDisposable
    {
        private const string Practice = "IdiomXiuLian(Clone)/HaveTimes/";
        private readonly IdiomPlay.RecordKept _record = new IdiomPlay.RecordKept();

        public J11PracticeTests(GameFixture game)
        {
        }

        public void Dispose()
        {
            // A test can stop with a reward popup, the practice screen or the activity panel open.
            // Each is clicked away in that order, after a short wait and only if present.
            foreach (var popup in new[] { "IdiomGetSomethingSuccess(Clone)/Panel/Ok", "IdiomXiuLian(Clone)/Quit", "IdiomActivity(Clone)/Panel/Cancel" })
            {
                GameFixture.Do("wait 0.3");
                if (UnityEngine.GameObject.Find(popup) != null)
                {
                    IdiomPlay.Click(popup);
                }
            }
            _record.Dispose();
        }

        [Fact]
        public void RightAnswersCountAWrongOneIsRetriedByVideoAndAllRightRaisesTheLevelAndOpensTheChest()
        {
            OpenPractice();
            var activity = IdiomPlay.Model.IdiomActivity;
            IdiomPlay.Click(Practice + "WeiKaiShi/Start");
            // Starting a round spends one of the day's three tries at once.
            Assert.Equal(1, activity.XiuLianTimes);
            Answer(true);
            Answer(true);
            // Two right answers must move the view to index 2. With six questions, the progress
            // bar then reads 2/6, checked to three decimals.
            var view = Object.FindObjectsOfType<IdiomXiuLianUIView>().Single(v => v.isActiveAndEnabled);
            Assert.True(GameFixture.WaitUntil(() => view.CurrentIndex == 2, 3), GameFixture.Screen());
            Assert.Equal(2f / 6, view.Progress.value, 3);
            // The wrong answer's idiom is kept so the explain panel and the retried question can
            // be compared with it.
            var question = Answer(false);
            Assert.True(IdiomPlay.Shows("IdiomXiuLianExplain(Clone)/Explain/Idiom: " + question), GameFixture.Screen());
            // Continue retries the same question, which the next Answer call asserts by its idiom.
            IdiomPlay.Click("IdiomXiuLianExplain(Clone)/Continue");
            Assert.True(IdiomPlay.Gone("IdiomXiuLianExplain"), GameFixture.Screen());
            Assert.Equal(question, Answer(true));
            Answer(true);
            Answer(true);
            Answer(true);
            // After the sixth right answer, the chest popup is given up to 5 s to appear.
            Assert.True(IdiomPlay.Shows("IdiomGetSomethingSuccess(Clone)/Panel/Title/Value: 获得", 5), GameFixture.Screen());
            Assert.Equal(2, activity.XiuLianLevel);
            // The level is checked on both the model and the saved role, so the raise must reach
            // the record.
            Assert.Equal(2, ManagerMediator.GameRecord.Role.XiuLianLevel);
            IdiomPlay.Click("IdiomGetSomethingSuccess(Clone)/Panel/Ok");
            // After the round, the day's remaining tries read two.
            Assert.True(IdiomPlay.Shows(Practice + "WeiKaiShi/Times: 今日剩余2次"), GameFixture.Screen());
        }

        [Fact]
        public void TheRoundsTimeRunningOutEndsItAndGivingUpAfterAWrongAnswerClosesThePractice()
        {
            OpenPractice();
            var activity = IdiomPlay.Model.IdiomActivity;
            IdiomPlay.Click(Practice + "WeiKaiShi/Start");
            Answer(true);
            // Waits 151 s so the round's time runs out with one answer given, which the end panel
            // must count.
            GameFixture.Do("wait 151");
            Assert.True(IdiomPlay.Shows("IdiomXiuLianEnd(Clone)/Panel/Content: 本轮共答对1题"), GameFixture.Screen());
            Assert.Contains("IdiomXiuLianEnd(Clone)/Panel/Times: 今日剩余2次", GameFixture.Screen());
            // Seeded at level 1, the timed-out round is expected to have raised it to 2.
            Assert.Equal(2, activity.XiuLianLevel);

            IdiomPlay.Click("IdiomXiuLianEnd(Clone)/Panel/Restart");
            Assert.True(IdiomPlay.Gone("IdiomXiuLianEnd"), GameFixture.Screen());
            // Restart begins a new round at once and spends the second try.
            Assert.Equal(2, activity.XiuLianTimes);
            Answer(false);
            Assert.True(IdiomPlay.Shows("IdiomXiuLianExplain(Clone)/Explain/Idiom: "), GameFixture.Screen());
            // Cancelling the explain panel, instead of Continue, opens the close prompt. Its Close
            // gives up the round and shuts the practice screen.
            IdiomPlay.Click("IdiomXiuLianExplain(Clone)/Explain/Cancel");
            Assert.True(GameFixture.WaitUntil(() => UnityEngine.GameObject.Find("IdiomXiuLianCloseTiShi(Clone)/Panel/Close") != null, 2), GameFixture.Screen());
            IdiomPlay.Click("IdiomXiuLianCloseTiShi(Clone)/Panel/Close");
            Assert.True(IdiomPlay.Gone("IdiomXiuLian"), GameFixture.Screen());
            Assert.Equal(3, activity.XiuLianLevel);
            Assert.Equal(3, ManagerMediator.GameRecord.Role.XiuLianLevel);
        }

        [Fact]
        public void ARoundFinishedAfterSixtySecondsRaisesTheLevelWithoutTheChest()
        {
            OpenPractice();
            var activity = IdiomPlay.Model.IdiomActivity;
            IdiomPlay.Click(Practice + "WeiKaiShi/Start");
            // Waiting 61 s before answering makes the round finish after sixty seconds. The level
            // must still rise, with no chest popup and a saved use time of 0.
            GameFixture.Do("wait 61");
            for (int i = 0; i < 6; i++)
            {
                Answer(true);
            }
            Assert.True(GameFixture.WaitUntil(() => activity.XiuLianLevel == 2, 5), GameFixture.Screen());
            GameFixture.Do("wait 3");
            Assert.DoesNotContain("IdiomGetSomethingSuccess", GameFixture.Screen());
            Assert.Equal(0, ManagerMediator.GameRecord.Role.XiuLianUseTime);
        }

        private static void OpenPractice()
        {
            IdiomPlay.Seed(role =>
            {
                role.Level = 301;
                role.XiuLianLevel = 1;
                role.XiuLianTimes = 0;
                role.XiuLianUseTime = 0;
                role.PreXiuLianTime = ManagerMediator.SystemTimeManager.ServerTime;
            });
            IdiomPlay.Click("IdiomMain(Clone)/Activity");
            IdiomPlay.Click("IdiomActivity(Clone)/Panel/Content/XiuLian");
            Assert.True(IdiomPlay.Shows(Practice + "WeiKaiShi/Times: 今日剩余3次"), GameFixture.Screen());
        }

        /// <summary>
        /// Taps the right or the wrong answer of the question on screen once it takes taps, and
        /// returns the question's idiom.
        /// </summary>
        private static string Answer(bool right)
        {
            IdiomXiuLianUIView view = null;
            // Polls up to 3 s for an active view with its data set, not done, and its question
            // visible, so a tap isn't sent between questions.
            Assert.True(GameFixture.WaitUntil(() =>
            {
                view = Object.FindObjectsOfType<IdiomXiuLianUIView>().FirstOrDefault(v => v.isActiveAndEnabled);
                return view != null && view.Data != null && !view.IsDone && view.Question.activeInHierarchy;
            }, 3), GameFixture.Screen());
            GameFixture.Do("wait 0.3");
            // The wrong pick 1 − RightIndex takes the other of two answers. For example,
            // RightIndex 0 gives wrong index 1, which is button Answer2.
            var index = right ? view.Data.RightIndex : 1 - view.Data.RightIndex;
            IdiomPlay.Click(Practice + "Playing/UnFinish/Question/Answer" + (index + 1));
            return view.Data.Idiom;
        }
    }
}
