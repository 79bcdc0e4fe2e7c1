/*
 * Finishes level 10 tile by tile and then follows the success screen: the saved level, the listed
 * idioms, the promotion popup, one idiom's explanation, and NextLevel into level 11, which is
 * finished as well. The seed sets role and home levels to 1, with no seeks done and no popup
 * shown, so the popup id and hints checked here follow from that start. RecordKept restores the
 * record afterwards.
 */
using System;
using com.bribevex;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J6: the last right answer saves Level+1 and opens IdiomFillInTheBlankSuccess with the board's
    /// idioms (one tapped shows its pinyin and explanation), the promotion now open and the
    /// progress to the next one; NextLevel (from level 11 through the interstitial ad stand-in)
    /// spends a stamina point and opens the next board.
    /// </summary>
    [Collection("Game")]
    public class J06LevelCompleteTests : IDisposable
    {
        private const string Success = "IdiomFillInTheBlankSuccess(Clone)/";
        private readonly IdiomPlay.RecordKept _record = new IdiomPlay.RecordKept();

        public J06LevelCompleteTests(GameFixture game)
        {
        }

        public void Dispose()
        {
            _record.Dispose();
        }

        [Fact]
        public void TheLastAnswerSavesTheNextLevelListsTheIdiomsWithTheirExplanationAndNextLevelOpensItsBoard()
        {
            IdiomPlay.Seed(role =>
            {
                role.Level = 10;
                role.RoleLevel = 1;
                role.HomeLevel = 1;
                role.XunXianTimes = 0;
                role.PromotePopupId = 0;
            });
            var model = IdiomPlay.Model;
            IdiomPlay.Click("IdiomMain(Clone)/GoToAnswer");
            var board = IdiomPlay.OpenBoard();
            // The success screen is left unhandled here, unlike in FinishLevelAndGoHome, so that
            // it can be checked.
            for (var taps = 0; taps < 20 && !board.SelectedIdiomWord.IdiomWord.IsDone; taps++)
            {
                IdiomPlay.Tap(IdiomPlay.Tile(board.SelectedIdiomWord.IdiomWord.Word));
            }
            // The next level is already in the record once the last answer is right, before the
            // success screen shows.
            Assert.Equal(11, ManagerMediator.GameRecord.Role.Level);
            Assert.True(IdiomPlay.AwaitSuccess(), GameFixture.Screen());
            var screen = GameFixture.Screen();
            Assert.Contains(Success + "Title/Main/Level: 第10关", screen);
            Assert.Contains(Success + "IdiomsScrollView/Viewport/Content/00/Idiom: 学富五车", screen);
            Assert.Contains(Success + "IdiomsScrollView/Viewport/Content/03/Idiom: 闻鸡起舞", screen);
            Assert.Contains(Success + "OpenPreviewView/Hint: 再过5关可提升修为", screen);
            Assert.Contains(Success + "PromotePopup/Hint: 回到首页即可提升修为", screen);
            // Showing the popup stores its id, 3, in the role record.
            Assert.Equal(3, ManagerMediator.GameRecord.Role.PromotePopupId);
            IdiomPlay.Click(Success + "PromotePopup/Cancel");

            // Tapping row 00 opens its idiom's explanation, with one pinyin entry for each
            // character, numbered 1 to 4.
            IdiomPlay.Click(Success + "IdiomsScrollView/Viewport/Content/00");
            screen = GameFixture.Screen();
            Assert.Contains(Success + "IdiomExplain/Idiom: 学富五车", screen);
            Assert.Contains(Success + "IdiomExplain/PinYin/1: xué", screen);
            Assert.Contains(Success + "IdiomExplain/PinYin/4: chē", screen);
            Assert.Contains("ExplainContent: 形容读书多，学识丰富。", screen);
            IdiomPlay.Click(Success + "IdiomExplain/Cancel");
            Assert.True(IdiomPlay.Gone("IdiomExplain/Idiom"), GameFixture.Screen());

            IdiomPlay.Click(Success + "NextLevel");
            // TiLi is two below the maximum: one point for entering level 10 and one for
            // NextLevel.
            Assert.Equal(model.MaxTiLiCount - 2, model.TiLi);
            IdiomPlay.OpenBoard();
            Assert.True(IdiomPlay.Shows("IdiomFillInTheBlank(Clone)/Panel/Level: 第11关"), GameFixture.Screen());
            Assert.Equal("背水一战水到渠成一事无成一鸣惊人人山人海", string.Join("", IdiomPlay.Board.Data.Idioms));
            IdiomPlay.FinishLevelAndGoHome();
            Assert.Equal(12, ManagerMediator.GameRecord.Role.Level);
        }
    }
}
