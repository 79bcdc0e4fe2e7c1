/*
 * Drives the allusions screen through UI clicks. It seeds a level-301 role whose stamina is ten
 * below the maximum and whose allusion dictionary is empty, then collects characters directly
 * through the activity model. It opens the grid and checks which rows show a status mark and which
 * info panels offer a claim. The first claim must refill the ten stamina and zero every collected
 * count. A second claim's reward is matched to a DianGu table row by its shown count and item
 * name, and the gold, hint and unlock totals are compared with that row.
 */
using System;
using System.Linq;
using com.bribevex;
using com.bribevex.Common;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J10: IdiomActivity → IdiomDianGu lists the allusions with the characters collected (as a
    /// word reward collects them, IdiomActivity.SetIdiomDianGuDictionary); IdiomDianGuInfo offers
    /// the claim only with every character, a claim uses one of each and grants the fixed first
    /// reward, a later claim one drawn from the DianGu table.
    /// </summary>
    [Collection("Game")]
    public class J10AllusionsTests : IDisposable
    {
        /// <summary>
        /// Hierarchy prefixes. The asserts below expect grid row "00" to hold table entry 1 and row
        /// "01" to hold entry 2.
        /// </summary>
        private const string Grid = "IdiomDianGu(Clone)/Panel/ScrollView/Viewport/Content/";
        private const string Info = "IdiomDianGuInfo(Clone)/Panel/";
        private const string Got = "IdiomGetSomethingSuccess(Clone)/Panel/";
        /// <summary>
        /// One per test instance, released in Dispose after the test's seeded role changes.
        /// </summary>
        private readonly IdiomPlay.RecordKept _record = new IdiomPlay.RecordKept();

        public J10AllusionsTests(GameFixture game)
        {
        }

        public void Dispose()
        {
            _record.Dispose();
        }

        [Fact]
        public void AClaimNeedsEveryCharacterUsesOneOfEachAndGivesStaminaFirstThenADrawnReward()
        {
            IdiomPlay.Seed(role =>
            {
                // Level 301 is the level every test here seeds before opening the activity screen.
                role.Level = 301;
                // Puts the recovery end 10 × 300 × 1000 ms, less 500 ms, after server time. The
                // next assert expects this to read as exactly ten stamina below the maximum, which
                // the first claim's ×10 reward then fills.
                role.RecoverTiLiEndTime = ManagerMediator.SystemTimeManager.ServerTime + 10 * 300 * 1000L - 500;
                // With the dictionary cleared, only the Collect calls below decide which
                // characters the grid shows.
                role.IdiomDianGuDictionary.Clear();
            });
            var model = IdiomPlay.Model;
            Assert.Equal(model.MaxTiLiCount - 10, model.TiLi);
            var woXin = ManagerMediator.DataManager.GetTableData<TableTemplateDianGuWord>(1);
            var poFu = ManagerMediator.DataManager.GetTableData<TableTemplateDianGuWord>(2);
            // All four characters of entry 1 (indices 0–3) but only the first of entry 2, so only
            // row 00 should get a status mark and a claimable info panel.
            Collect(woXin, 0, 1, 2, 3);
            Collect(poFu, 0);

            IdiomPlay.Click("IdiomMain(Clone)/Activity");
            IdiomPlay.Click("IdiomActivity(Clone)/Panel/Idiom");
            Assert.True(IdiomPlay.Shows(Grid + "00/Words/Word4/Value: 胆"), GameFixture.Screen());
            Assert.Contains(Grid + "01/Words/Word1/Value: 破", GameFixture.Screen());
            Assert.NotNull(UnityEngine.GameObject.Find(Grid + "00/Status"));
            Assert.Null(UnityEngine.GameObject.Find(Grid + "01/Status"));

            IdiomPlay.Click(Grid + "01");
            Assert.True(IdiomPlay.Shows(Info + "Explain: 破釜沉舟"), GameFixture.Screen());
            // With one character of four collected, the panel has no Get button at all.
            Assert.Null(UnityEngine.GameObject.Find(Info + "Reward/Get"));
            IdiomPlay.Click(Info + "Cancel");
            Assert.True(IdiomPlay.Gone("IdiomDianGuInfo"), GameFixture.Screen());

            IdiomPlay.Click(Grid + "00");
            Assert.True(IdiomPlay.Shows(Info + "Explain: 卧薪尝胆"), GameFixture.Screen());
            // Each collected character shows a count of one before the claim.
            Assert.Contains(Info + "Words/Word1/Nums/Value: ×1", GameFixture.Screen());
            IdiomPlay.Click(Info + "Reward/Get");
            Assert.True(IdiomPlay.Shows(Got + "Value: ×10"), GameFixture.Screen());
            Assert.Contains(Got + "Title/Value: 获得体力", GameFixture.Screen());
            Assert.Equal(model.MaxTiLiCount, model.TiLi);
            // A claim spends one of each character, so every count drops from 1 to 0.
            Assert.Equal(new[] { 0, 0, 0, 0 }, ManagerMediator.GameRecord.Role.IdiomDianGuDictionary[1].WordNums);
            // With the counts spent, the Get button is gone from the still-open panel.
            Assert.Null(UnityEngine.GameObject.Find(Info + "Reward/Get"));
            IdiomPlay.Click(Got + "Ok");
            IdiomPlay.Click(Info + "Cancel");

            // Collecting all four again makes a second claim possible. The totals are read
            // beforehand so the drawn reward can be checked as a difference.
            Collect(woXin, 0, 1, 2, 3);
            int gold = model.Gold, hints = model.HintCount, unlocks = model.DeblockingCount;
            IdiomPlay.Click(Grid + "00");
            // Waits up to two seconds for the Get button instead of clicking at once.
            Assert.True(GameFixture.WaitUntil(() => UnityEngine.GameObject.Find(Info + "Reward/Get") != null, 2), GameFixture.Screen());
            IdiomPlay.Click(Info + "Reward/Get");
            Assert.True(IdiomPlay.Shows(Got + "Value: ×"), GameFixture.Screen());
            // Trims each line of the screen dump so whole paths can be matched with Contains.
            var lines = GameFixture.Screen().Split('\n').Select(l => l.Trim()).ToList();
            var rows = new System.Collections.Generic.List<TableTemplateDianGu>();
            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateDianGu>(rows.Add, null);
            // Picks the one DianGu row whose count and item name both appear in the popup. Single
            // fails if none or several match. For example, a row with ItemId 5 and Count 3 must
            // show "×3" with item 5's name, and HintCount must then rise by 3.
            var row = rows.Single(r => lines.Contains(Got + "Value: ×" + r.Count)
                && lines.Contains(Got + "Title/Value: 获得" + ManagerMediator.DataManager.GetTableData<TableTemplateItem>(r.ItemId).Name));
            // Item ids 1, 5 and 3 map to gold, hints and unlocks here. A row with any other item
            // must leave all three unchanged.
            Assert.Equal(gold + (row.ItemId == 1 ? (int)row.Count : 0), model.Gold);
            Assert.Equal(hints + (row.ItemId == 5 ? (int)row.Count : 0), model.HintCount);
            Assert.Equal(unlocks + (row.ItemId == 3 ? (int)row.Count : 0), model.DeblockingCount);
            IdiomPlay.Click(Got + "Ok");
            IdiomPlay.Click(Info + "Cancel");
            IdiomPlay.Click("IdiomDianGu(Clone)/Panel/Cancel");
            IdiomPlay.Click("IdiomActivity(Clone)/Panel/Cancel");
            Assert.True(IdiomPlay.Gone("IdiomActivity"), GameFixture.Screen());
        }

        /// <summary>
        /// Adds characters the way a word reward does, one call per character index (0 for Word1).
        /// </summary>
        private static void Collect(TableTemplateDianGuWord idiom, params int[] characters)
        {
            foreach (var character in characters)
            {
                IdiomPlay.Model.IdiomActivity.SetIdiomDianGuDictionary(idiom, character);
            }
        }
    }
}
