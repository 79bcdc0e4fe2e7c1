/*
 * Plays levels on the fill-in-the-blank board by tapping scene objects, and holds IdiomPlay, the
 * helper that the idiom tests in the collection share. A test seeds the role record through Seed,
 * which saves the record, makes the model reload and reopens the main screen. Clicks are sent as
 * text commands through GameFixture.Do. OpenBoard waits until the board's data and views match the
 * model's level, and Cell and Tile find its views by grid position or by unused word. RecordKept
 * copies the record when the test object is built, and on Dispose it finishes any open board,
 * copies the fields back and reloads.
 */
using System;
using System.Linq;
using System.Reflection;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.Context.UI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// J5: GoToAnswer on IdiomMain spends a stamina point and opens the level's board from the CDN
    /// stand-in; answer tiles fill the selected blank, a right idiom is marked and clears the
    /// barriers across it, a wrong one is marked as error; hint, deblock, IdiomBuy when none is
    /// left, reset, and the level-1 guide.
    /// </summary>
    [Collection("Game")]
    public class J05PlayLevelTests : IDisposable
    {
        private readonly IdiomPlay.RecordKept _record = new IdiomPlay.RecordKept();

        public J05PlayLevelTests(GameFixture game)
        {
        }

        public void Dispose()
        {
            _record.Dispose();
        }

        [Fact]
        public void TheFirstBoardFillsFromItsTilesWithTheGuideAndAHintAResetAndTheShopWhenNoHintIsLeft()
        {
            IdiomPlay.Seed(role =>
            {
                role.Level = 1;
                role.HintCount = 1;
                role.BeginnerGuidFirstLevel = false;
            });
            var model = IdiomPlay.Model;

            IdiomPlay.Click("IdiomMain(Clone)/GoToAnswer");
            // The stamina point is taken on the click, before the board has loaded.
            Assert.Equal(model.MaxTiLiCount - 1, model.TiLi);
            var board = IdiomPlay.OpenBoard();
            Assert.Contains("IdiomFillInTheBlank(Clone)/Panel/Level: 第1关", GameFixture.Screen());
            // Level 1's idioms are joined into one string so that their order is compared too.
            Assert.Equal("画龙点睛画蛇添足", string.Join("", board.Data.Idioms));
            // Only active tiles count, and level 1 offers exactly these three.
            Assert.Equal(new[] { "添", "足", "睛" }, board.IdiomAnswerElementViews.Where(t => t.gameObject.activeSelf).Select(t => t.IdiomWord.Word));
            // The blank at x 0, y 2 is the one selected first.
            Assert.Same(IdiomPlay.Cell(0, 2), board.SelectedIdiomWord);
            var guide = board.IdiomBeginnerGuidViews[0].RectTransform;
            Assert.True(guide.gameObject.activeSelf);
            var firstGuide = guide.anchoredPosition;
            // tileStep is the offset from the first tile to the second. After a tap, the guide
            // must move right by that x offset to point at the next tile.
            var tileStep = IdiomPlay.Tile("足").transform.localPosition - IdiomPlay.Tile("添").transform.localPosition;

            // A tap writes the tile's word into the selected blank and moves the selection on to
            // (0,3).
            IdiomPlay.Tap(IdiomPlay.Tile("添"));
            Assert.Equal("添", IdiomPlay.Cell(0, 2).IdiomWord.SignWord);
            Assert.Same(IdiomPlay.Cell(0, 3), board.SelectedIdiomWord);
            Assert.True(guide.gameObject.activeSelf);
            Assert.Equal(firstGuide.x + tileStep.x, guide.anchoredPosition.x, 1);

            IdiomPlay.Click("IdiomFillInTheBlank(Clone)/Panel/Reset");
            IdiomPlay.Click("MessageBox3(Clone)/Panel/Confirm");
            // Reset clears the filled blank only after the confirm box, so the check polls for up
            // to two seconds. The tile used there must be free again.
            Assert.True(GameFixture.WaitUntil(() => !IdiomPlay.Cell(0, 2).IdiomWord.IsSignWord && !IdiomPlay.Cell(0, 2).Word.enabled, 2));
            Assert.False(board.IdiomAnswerElementViews[0].IdiomWord.IsUsed);

            // The hint fills (0,2) with its answer and marks the tile as hinted. It uses up the
            // single seeded hint, so the next press finds none and opens IdiomBuy for hints
            // instead.
            IdiomPlay.Click("IdiomFillInTheBlank(Clone)/Panel/Hint");
            Assert.Equal("添", IdiomPlay.Cell(0, 2).IdiomWord.SignWord);
            Assert.True(board.IdiomAnswerElementViews[0].IdiomWord.IsHint);
            Assert.Equal(0, model.HintCount);
            IdiomPlay.Click("IdiomFillInTheBlank(Clone)/Panel/Hint");
            Assert.True(IdiomPlay.Shows("IdiomBuy(Clone)/Panel/Item/Name: 提示"), GameFixture.Screen());
            IdiomPlay.Click("IdiomBuy(Clone)/Panel/Cancel");
            Assert.True(IdiomPlay.Gone("IdiomBuy"), GameFixture.Screen());

            // Filling the last blank of the first idiom turns all four of its cells white, while
            // (3,0) in the other idiom stays undone.
            IdiomPlay.Tap(IdiomPlay.Tile("足"));
            Assert.True(GameFixture.WaitUntil(() => new[] { 0, 1, 2, 3 }.All(y => IdiomPlay.Cell(0, y).Word.color == Color.white), 1));
            Assert.True(IdiomPlay.Cell(0, 3).IdiomWord.IsDone);
            Assert.False(IdiomPlay.Cell(3, 0).IdiomWord.IsDone);
            // Finishing saves the next level, so the model then reads 2.
            IdiomPlay.FinishLevelAndGoHome();
            Assert.Equal(2, model.Level);
        }

        [Fact]
        public void AWrongIdiomTurnsRedAndItsTileComesBackARightOneClearsTheBarriersAcrossItAndDeblockingClearsOneOrOpensTheShop()
        {
            // The two guide flags are set so that the guide at index 2 shows after the wrong
            // answer below.
            IdiomPlay.Seed(role =>
            {
                role.Level = 5;
                role.DeblockingCount = 1;
                role.BeginnerGuidFirstError = false;
                role.BeginnerGuidFirstDeblocking = true;
            });
            var model = IdiomPlay.Model;
            IdiomPlay.Click("IdiomMain(Clone)/GoToAnswer");
            var board = IdiomPlay.OpenBoard();
            // Both cells start behind barriers. fu is cleared by the deblock item, and ji is
            // expected to lose its barrier once the idiom along y 3 is answered.
            var fu = IdiomPlay.Cell(3, 1);
            var ji = IdiomPlay.Cell(2, 6);
            Assert.True(fu.Barrier.enabled && ji.Barrier.enabled);

            // Selecting the barred cell first gives Deblocking a target. That uses the one item,
            // so the second press opens IdiomBuy.
            IdiomPlay.Tap(fu);
            IdiomPlay.Click("IdiomFillInTheBlank(Clone)/Panel/Deblocking");
            Assert.False(fu.Barrier.enabled);
            Assert.Equal(0, model.DeblockingCount);
            IdiomPlay.Click("IdiomFillInTheBlank(Clone)/Panel/Deblocking");
            Assert.True(IdiomPlay.Shows("IdiomBuy(Clone)/Panel/Item/Name: 破障符"), GameFixture.Screen());
            IdiomPlay.Click("IdiomBuy(Clone)/Panel/Cancel");
            Assert.True(IdiomPlay.Gone("IdiomBuy"), GameFixture.Screen());

            var yu = IdiomPlay.Cell(1, 3);
            IdiomPlay.Tap(yu);
            var sheng = IdiomPlay.Tile("声");
            IdiomPlay.Tap(sheng);
            // A wrong word turns the cell red and leaves it undone, while its tile stays marked as
            // used.
            Assert.Equal(Color.red, yu.Word.color);
            Assert.False(yu.IdiomWord.IsDone);
            Assert.True(board.IdiomBeginnerGuidViews[2].RectTransform.gameObject.activeSelf);
            Assert.True(sheng.IdiomWord.IsUsed);
            // Tapping the red cell again takes the word out, frees the tile and keeps the cell
            // selected for the next try.
            IdiomPlay.Tap(yu);
            Assert.False(yu.IdiomWord.IsSignWord);
            Assert.False(sheng.IdiomWord.IsUsed);
            Assert.Same(yu, board.SelectedIdiomWord);

            IdiomPlay.Tap(IdiomPlay.Tile("雨"));
            // The right tile completes the cells at y 3 for x 0 to 3, which turn white within a
            // second. ji is then left without its barrier and with IsIgnoreBarrier set.
            Assert.True(GameFixture.WaitUntil(() => Enumerable.Range(0, 4).All(x => IdiomPlay.Cell(x, 3).Word.color == Color.white), 1));
            Assert.False(ji.Barrier.enabled);
            Assert.True(ji.IdiomWord.IsIgnoreBarrier);
            IdiomPlay.FinishLevelAndGoHome();
            Assert.Equal(6, model.Level);
        }

        [Fact]
        public void LevelTwentyOneComesFromTheSecondLevelFileWithItsExplanations()
        {
            IdiomPlay.Seed(role => role.Level = 21);
            IdiomPlay.Click("IdiomMain(Clone)/GoToAnswer");
            var board = IdiomPlay.OpenBoard();
            Assert.Contains("IdiomFillInTheBlank(Clone)/Panel/Level: 第21关", GameFixture.Screen());
            Assert.Equal("如坐针毡坐井观天天花乱坠磨杵成针", string.Join("", board.Data.Idioms));
            // The explanation data arrives after the board, so it is polled for up to two seconds.
            // It must then list the board's idioms in the same order.
            Assert.True(GameFixture.WaitUntil(() => board.Data.IdiomExplainLevelData != null, 2));
            Assert.Equal(board.Data.Idioms, board.Data.IdiomExplainLevelData.IdiomDatas.Select(e => e.Idiom));
            IdiomPlay.FinishLevelAndGoHome();
            Assert.Equal(22, IdiomPlay.Model.Level);
        }
    }

    /// <summary>
    /// What the idiom job tests share: typed taps (objects that share a name are named by their
    /// place, PATH#N), the open board's cells and tiles, and the role record kept and put back
    /// through the game's own GameRecord and IdiomModel.
    /// </summary>
    internal static class IdiomPlay
    {
        public static IdiomModel Model
        {
            get { return Singleton<IdiomModel>.Instance; }
        }

        /// <summary>
        /// Each click first waits 0.2 seconds so the previous step's UI can settle. Any reply from
        /// the command other than an empty string fails the assertion, and the reply is shown.
        /// </summary>
        public static void Click(string path)
        {
            GameFixture.Do("wait 0.2");
            Assert.Equal("", GameFixture.Do("click " + path));
        }

        /// <summary>
        /// Objects sharing a path are told apart by their 1-based place among all transforms with
        /// that path; for example, the third of three tiles with the same path becomes "PATH#3".
        /// The whole text is quoted for the command.
        /// </summary>
        public static void Tap(Component target)
        {
            var path = PathOf(target.transform);
            var same = Object.FindObjectsOfType<Transform>().Where(t => PathOf(t) == path).ToList();
            Click("\"" + path + "#" + (same.IndexOf(target.transform) + 1) + "\"");
        }

        /// <summary>
        /// Builds the hierarchy path by recursing up to the root, joining names with slashes.
        /// </summary>
        private static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        /// <summary>
        /// Shows and Gone poll the dump for the given seconds and return false on timeout, so
        /// callers wrap them in Assert.True.
        /// </summary>
        public static bool Shows(string text, float seconds = 3)
        {
            return GameFixture.WaitUntil(() => GameFixture.Screen().Contains(text), seconds);
        }

        public static bool Gone(string text, float seconds = 3)
        {
            return GameFixture.WaitUntil(() => !GameFixture.Screen().Contains(text), seconds);
        }

        /// <summary>
        /// This is the first active board view, or null when none is open. FinishLevelAndGoHome and
        /// RecordKept read null as no board.
        /// </summary>
        public static IdiomFillInTheBlankUIView Board
        {
            get { return Object.FindObjectsOfType<IdiomFillInTheBlankUIView>().FirstOrDefault(v => v.isActiveAndEnabled); }
        }

        /// <summary>
        /// Waits for the board screen and its cells and tiles.
        /// </summary>
        public static IdiomFillInTheBlankUIView OpenBoard()
        {
            // The board counts as ready only when its views number at least its answers and words
            // and its level equals the model's, so a board left over from the previous level is
            // never returned.
            Assert.True(GameFixture.WaitUntil(() => Board != null && Board.Data != null && Board.IdiomAnswerElementViews.Count >= Board.Data.Answers.Count
                && Board.IdiomWordElementViews.Count >= Board.Data.IdiomWords.Count && Board.Data.Level == Model.Level, 5), GameFixture.Screen());
            GameFixture.Do("wait 0.2");
            return Board;
        }

        public static IdiomWordElementView Cell(int x, int y)
        {
            // Inactive cells are skipped, so only the current board's cell at that grid position
            // matches, and First throws when none does.
            return Board.IdiomWordElementViews.First(c => c.gameObject.activeInHierarchy && c.IdiomWord.X == x && c.IdiomWord.Y == y);
        }

        public static IdiomAnswerElementView Tile(string word)
        {
            // Only an active, unused tile with the word matches. Once one tile is used, the next
            // call finds another tile with the same word.
            return Board.IdiomAnswerElementViews.First(t => t.gameObject.activeInHierarchy && !t.IdiomWord.IsUsed && t.IdiomWord.Word == word);
        }

        /// <summary>
        /// Taps the right tile for each selected blank until the success screen shows (closing a
        /// red packet that comes first), then goes home from it.
        /// </summary>
        public static void FinishLevelAndGoHome()
        {
            // Each pass taps the tile for the selected blank's own word. The loop stops when the
            // selected cell is done, when the board closes, or after 20 taps.
            for (var taps = 0; taps < 20 && Board != null && !Board.SelectedIdiomWord.IdiomWord.IsDone; taps++)
            {
                Tap(Tile(Board.SelectedIdiomWord.IdiomWord.Word));
            }
            Assert.True(AwaitSuccess(), GameFixture.Screen());
            // A promotion popup may cover the success screen, so it is closed before Home is
            // pressed.
            if (GameObject.Find("IdiomFillInTheBlankSuccess(Clone)/PromotePopup/Cancel") != null)
            {
                Click("IdiomFillInTheBlankSuccess(Clone)/PromotePopup/Cancel");
            }
            Click("IdiomFillInTheBlankSuccess(Clone)/Home");
            // IdiomMain must head a line of the dump, either as its first line or after a newline.
            Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().StartsWith("IdiomMain (") || GameFixture.Screen().Contains("\nIdiomMain ("), 3), GameFixture.Screen());
        }

        /// <summary>
        /// Waits for the success screen; a red packet the server had waiting shows first and is
        /// closed.
        /// </summary>
        public static bool AwaitSuccess()
        {
            // Each poll closes a red packet if one is showing, waiting up to two seconds for it to
            // go, then reports whether the success screen is listed. The whole wait lasts up to
            // five seconds.
            return GameFixture.WaitUntil(() =>
            {
                const string close = "RedEnvelope1(Clone)/RedEnvelope/WaitOpen/WaitOpenClose";
                if (GameObject.Find(close) != null)
                {
                    Click(close);
                    Assert.True(GameFixture.WaitUntil(() => GameObject.Find(close) == null, 2));
                }
                return GameFixture.Screen().Contains("IdiomFillInTheBlankSuccess (");
            }, 5);
        }

        /// <summary>
        /// Changes the saved role record, lets the model read it back and shows the main screen
        /// again with it.
        /// </summary>
        public static void Seed(Action<RoleSetting> change)
        {
            // LastLevelIsPass is set true and RecoverTiLiEndTime zeroed before the caller's
            // change, so each seeded test starts from these two values unless its change overrides
            // them.
            var role = ManagerMediator.GameRecord.Role;
            role.LastLevelIsPass = true;
            role.RecoverTiLiEndTime = 0;
            change(role);
            Reload();
        }

        private static void Reload()
        {
            // The record is saved first, because the model and its activity load from it. The main
            // screen is then reopened through the UI signal so that it shows the new values.
            ManagerMediator.GameRecord.Save();
            Model.LoadData();
            Model.IdiomActivity.LoadData();
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.IdiomMain });
            GameFixture.Do("wait 0.2");
        }

        /// <summary>
        /// The role record as it was; put back (and read back by the model) on Dispose.
        /// </summary>
        public sealed class RecordKept : IDisposable
        {
            /// <summary>
            /// This is a deep copy made by a JSON round trip, taken when the test object is built
            /// and so before the test's Seed.
            /// </summary>
            private readonly RoleSetting _kept = (RoleSetting)JsonUtil.ImportFromJsonContent(JsonUtil.ToJson(ManagerMediator.GameRecord.Role), typeof(RoleSetting));

            public void Dispose()
            {
                // Any open board is finished first, so the screen is back at IdiomMain before the
                // record is restored.
                if (Board != null)
                {
                    FinishLevelAndGoHome();
                }
                var role = ManagerMediator.GameRecord.Role;
                // Only public instance fields are copied, and they are written onto the live
                // record object rather than a new one.
                foreach (var field in typeof(RoleSetting).GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    field.SetValue(role, field.GetValue(_kept));
                }
                Reload();
            }
        }
    }
}
