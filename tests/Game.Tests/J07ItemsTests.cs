/*
 * Exercises the item shop and the stamina popup, starting on level 1 with 100 gold and no hints or
 * deblocks. A deblock costs 50 and is bought. A hint costs 60, which the remaining 50 cannot
 * cover, so the purchase is refused; FreeGet then adds three hints without spending gold. After
 * the level, stamina is set to 5 and refilled through IdiomGetTiLi, and a second open of the popup
 * shows the full-state text.
 */
using System;
using System.Text.RegularExpressions;
using com.bribevex;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J7: IdiomBuy from the board (gold spent, or refused when short, or a video instead), the
    /// reward popup adding the item, and IdiomGetTiLi from the title bar refilling stamina by video.
    /// </summary>
    [Collection("Game")]
    public class J07ItemsTests : IDisposable
    {
        private const string Buy = "IdiomBuy(Clone)/Panel/";
        private const string Got = "IdiomGetSomethingSuccess(Clone)/Panel/";
        private readonly IdiomPlay.RecordKept _record = new IdiomPlay.RecordKept();

        public J07ItemsTests(GameFixture game)
        {
        }

        public void Dispose()
        {
            _record.Dispose();
        }

        [Fact]
        public void GoldBuysAnUnlockIsRefusedForHintsItCannotPayAVideoGivesThemAndAnotherRefillsStamina()
        {
            IdiomPlay.Seed(role =>
            {
                role.Level = 1;
                role.Gold = 100;
                role.HintCount = 0;
                role.DeblockingCount = 0;
            });
            var model = IdiomPlay.Model;
            IdiomPlay.Click("IdiomMain(Clone)/GoToAnswer");
            IdiomPlay.OpenBoard();

            IdiomPlay.Click("IdiomFillInTheBlank(Clone)/Panel/Deblocking");
            // The price is read before buying, and 100 − 50 leaves the 50 checked below.
            Assert.True(IdiomPlay.Shows(Buy + "Buy/Value: 50"), GameFixture.Screen());
            IdiomPlay.Click(Buy + "Buy");
            Assert.True(IdiomPlay.Shows(Got + "Value: ×1"), GameFixture.Screen());
            Assert.Contains(Got + "Title/Value: 获得破障符", GameFixture.Screen());
            Assert.Equal(50, model.Gold);
            Assert.Equal(1, model.DeblockingCount);
            IdiomPlay.Click(Got + "Ok");
            Assert.True(IdiomPlay.Shows("IdiomFillInTheBlank(Clone)/Panel/Deblocking/Count/Value: 1"), GameFixture.Screen());

            IdiomPlay.Click("IdiomFillInTheBlank(Clone)/Panel/Hint");
            Assert.True(IdiomPlay.Shows(Buy + "Buy/Value: 60"), GameFixture.Screen());
            IdiomPlay.Click(Buy + "Buy");
            // 60 is more than the 50 left, so the refusal text shows and no reward popup opens.
            Assert.True(IdiomPlay.Shows("金币不足"), GameFixture.Screen());
            Assert.DoesNotContain("IdiomGetSomethingSuccess", GameFixture.Screen());
            Assert.Equal(50, model.Gold);
            IdiomPlay.Click(Buy + "FreeGet");
            Assert.True(IdiomPlay.Shows(Got + "Value: ×3"), GameFixture.Screen());
            Assert.Contains(Got + "Title/Value: 获得提示", GameFixture.Screen());
            Assert.Equal(3, model.HintCount);
            Assert.Equal(50, model.Gold);
            // The model and the saved record must agree on gold after the free reward.
            Assert.Equal(50, ManagerMediator.GameRecord.Role.Gold);
            IdiomPlay.Click(Got + "Ok");
            Assert.True(IdiomPlay.Shows("IdiomFillInTheBlank(Clone)/Panel/Hint/Count/Value: 3"), GameFixture.Screen());
            IdiomPlay.FinishLevelAndGoHome();

            Assert.Equal(model.MaxTiLiCount - 1, model.TiLi);
            model.LastLevelIsPass = true;
            // SetTiLi is given the difference to 5, so from 29 it adds 5 − 29 = −24 and leaves 5.
            model.SetTiLi(5 - model.TiLi);
            IdiomPlay.Click("IdiomMain(Clone)/IdiomUITitleElementView/TiLi/EventIcon");
            Assert.True(IdiomPlay.Shows("IdiomGetTiLi(Clone)/Panel/GetTiLi/Value: 领取"), GameFixture.Screen());
            // The offered amount is parsed from the button text, so the check does not hang on its
            // table value.
            var offered = int.Parse(Regex.Match(GameFixture.Screen(), "GetTiLi/Value: 领取(\\d+)体力").Groups[1].Value);
            IdiomPlay.Click("IdiomGetTiLi(Clone)/Panel/GetTiLi");
            Assert.True(IdiomPlay.Gone("IdiomGetTiLi"), GameFixture.Screen());
            // The refill is capped at the maximum: with 5 points and an offer of 30, the count
            // becomes the maximum rather than 35.
            Assert.Equal(Math.Min(5 + offered, model.MaxTiLiCount), model.TiLi);
            Assert.Contains("IdiomMain(Clone)/IdiomUITitleElementView/TiLi/State: 已满", GameFixture.Screen());

            IdiomPlay.Click("IdiomMain(Clone)/IdiomUITitleElementView/TiLi/EventIcon");
            Assert.True(IdiomPlay.Shows("IdiomGetTiLi(Clone)/Panel/GetTiLi/Value: 体力已满"), GameFixture.Screen());
            IdiomPlay.Click("IdiomGetTiLi(Clone)/Panel/Cancel");
            Assert.True(IdiomPlay.Gone("IdiomGetTiLi"), GameFixture.Screen());
        }
    }
}
