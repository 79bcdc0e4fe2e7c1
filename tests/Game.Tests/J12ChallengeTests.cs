/*
 * Plays one free challenge run through the UI, from a role seeded with no challenge progress and
 * hints taken by video before the board opens. It first fills every answer slot with a tile of the
 * wrong character so the full-board check fails. It then tests the all-red state and the reset on
 * the next tap, and uses one hint. Finally it fills the board correctly by tapping the unused tile
 * that matches the selected cell's character. The win is checked through the success screen's
 * time, the model's level, run count and hint count, and two reward popups in turn.
 */
using System;
using System.Linq;
using com.bribevex;
using com.bribevex.Context.Game.Idiom;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// J12: IdiomActivity → IdiomTiaoZhan (the day's first run free) → IdiomGetTiShi (hints by
    /// video) → IdiomTiaoZhanMain: the timed board is checked once full, a wrong board turns all
    /// red and resets on the next tap, a hint places a character, and a win opens the success
    /// screen in challenge mode with the time and the chest.
    /// </summary>
    [Collection("Game")]
    public class J12ChallengeTests : IDisposable
    {
        private const string Success = "IdiomFillInTheBlankSuccess(Clone)/";
        private readonly IdiomPlay.RecordKept _record = new IdiomPlay.RecordKept();

        public J12ChallengeTests(GameFixture game)
        {
        }

        public void Dispose()
        {
            // Clicks away whichever popups and screens are still open, each after a short wait and
            // only if present.
            foreach (var button in new[] { "IdiomGetSomethingSuccess(Clone)/Panel/Ok", Success + "Home", "IdiomTiaoZhanMain(Clone)/Quit", "IdiomActivity(Clone)/Panel/Cancel" })
            {
                GameFixture.Do("wait 0.3");
                if (GameObject.Find(button) != null)
                {
                    IdiomPlay.Click(button);
                }
            }
            _record.Dispose();
        }

        [Fact]
        public void AFreeRunsWrongBoardTurnsRedAndResetsAndTheWonBoardShowsItsTimeAndChest()
        {
            IdiomPlay.Seed(role =>
            {
                role.Level = 301;
                role.TiaoZhanLevel = 0;
                role.TiaoZhanTimes = 0;
                role.TiaoZhanUseTime = 0;
                role.TiaoZhanTiShiTimes = 0;
                role.PreTiaoZhanTime = ManagerMediator.SystemTimeManager.ServerTime;
            });
            var activity = IdiomPlay.Model.IdiomActivity;
            IdiomPlay.Click("IdiomMain(Clone)/Activity");
            IdiomPlay.Click("IdiomActivity(Clone)/Panel/Content/TiaoZhan");
            Assert.True(GameFixture.WaitUntil(() => GameObject.Find("IdiomTiaoZhan(Clone)/Panel/Start") != null, 2), GameFixture.Screen());
            IdiomPlay.Click("IdiomTiaoZhan(Clone)/Panel/Start");
            IdiomPlay.Click("IdiomGetTiShi(Clone)/Panel/GetTiShi");
            // After the video hint step, the board is expected to open with 2 hints.
            Assert.True(IdiomPlay.Shows("IdiomTiaoZhanMain(Clone)/Panel/Hint/Count/Value: 2"), GameFixture.Screen());
            IdiomTiaoZhanMainUIView board = null;
            // Waits until the board has data and at least one answer tile per slot, since the tap
            // loops below index into the tiles.
            Assert.True(GameFixture.WaitUntil(() =>
            {
                board = Object.FindObjectsOfType<IdiomTiaoZhanMainUIView>().FirstOrDefault(v => v.isActiveAndEnabled);
                return board != null && board.Data != null && board.IdiomAnswerElementViews.Count >= board.Data.Answers.Count;
            }, 5), GameFixture.Screen());
            // With the level seeded to 0, the board is expected to show index 1 of the model's
            // idiom list.
            Assert.Equal(activity.TiaoZhanIdiomDatas[1], board.Data);

            // One tap per slot, each on an unused tile whose character differs from the selected
            // cell's. It falls back to the first unused tile if all match, so the full board comes
            // out wrong.
            for (var i = 0; i < board.Data.Answers.Count; i++)
            {
                var free = board.IdiomAnswerElementViews.Where(t => !t.IdiomWord.IsUsed).ToList();
                IdiomPlay.Tap(free.FirstOrDefault(t => t.IdiomWord.Word != board.SelectedIdiomWord.IdiomWord.Word) ?? free[0]);
            }
            // A full wrong board turns every cell red.
            Assert.All(board.IdiomWordElementViews, cell => Assert.Equal(Color.red, cell.Word.color));
            var first = board.IdiomWordElementViews[0];
            // Tapping the first cell resets the board: that cell's IsSignWord clears and the other
            // cells go back to black.
            IdiomPlay.Tap(first);
            Assert.False(first.IdiomWord.IsSignWord);
            Assert.All(board.IdiomWordElementViews.Skip(1), cell => Assert.Equal(Color.black, cell.Word.color));
            // After every other cell is tapped as well, each answer tile must be unused again.
            foreach (var cell in board.IdiomWordElementViews.Skip(1))
            {
                IdiomPlay.Tap(cell);
            }
            Assert.All(board.IdiomAnswerElementViews, tile => Assert.False(tile.IdiomWord.IsUsed));

            IdiomPlay.Click("IdiomTiaoZhanMain(Clone)/Panel/Hint");
            // A hint fills exactly one cell as done and right, and the model counts the hint.
            Assert.Single(board.IdiomWordElementViews, cell => cell.IdiomWord.IsDone && cell.IdiomWord.IsRight);
            Assert.Equal(1, activity.TiaoZhanTiShiTimes);
            // Each pass taps the unused tile matching the selected cell's character. The loop ends
            // when no tile is unused, or after 20 taps if the board stops progressing.
            for (var taps = 0; taps < 20 && board.IdiomAnswerElementViews.Any(t => !t.IdiomWord.IsUsed); taps++)
            {
                var word = board.SelectedIdiomWord.IdiomWord.Word;
                IdiomPlay.Tap(board.IdiomAnswerElementViews.First(t => !t.IdiomWord.IsUsed && t.IdiomWord.Word == word));
            }

            // The win screen shows the time starting with 00 minutes, and the model's display time
            // must be 1–60 s.
            Assert.True(IdiomPlay.Shows(Success + "TiaoZhan/TiaoZhanTime/Value: 用时 00:"), GameFixture.Screen());
            Assert.InRange(activity.TiaoZhanUseTimeXianShi, 1, 60);
            Assert.Equal(1, activity.TiaoZhanLevel);
            Assert.Equal(1, activity.TiaoZhanTimes);
            Assert.NotNull(GameObject.Find(Success + "TiaoZhan/Continue"));
            // Two popups follow in turn: a counted reward first, then one showing a word.
            Assert.True(IdiomPlay.Shows("IdiomGetSomethingSuccess(Clone)/Panel/Value: ×"), GameFixture.Screen());
            IdiomPlay.Click("IdiomGetSomethingSuccess(Clone)/Panel/Ok");
            Assert.True(IdiomPlay.Shows("IdiomGetSomethingSuccess(Clone)/Panel/Word/Value: "), GameFixture.Screen());
            IdiomPlay.Click("IdiomGetSomethingSuccess(Clone)/Panel/Ok");
            IdiomPlay.Click(Success + "Home");
            Assert.True(IdiomPlay.Gone("IdiomTiaoZhanMain"), GameFixture.Screen());
        }
    }
}
