/*
 * Drives the main screen's wheel through typed clicks and checks the result in the game record,
 * the model and the screen text. The first test seeds the record through IdiomPlay.Seed, opens the
 * wheel and spins once. It then finds the prize by matching the grant dialog's title and count
 * against the ZhuanPan table rows, which Rows and Item read from the table data. The second test
 * drives the wheel's pointer directly and checks the slot it reports and the angle it stops at.
 */
using System;
using System.Linq;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context.Game.Idiom;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J9: IdiomMain's wheel: the day's spins refilled on a new day, a spin (after its video) stops
    /// on a ZhuanPan row and grants it through IdiomGetSomethingSuccess, and no spin is left past
    /// the day's count.
    /// </summary>
    [Collection("Game")]
    public class J09WheelTests : IDisposable
    {
        /// <summary>
        /// Path prefix of the wheel panel's objects, joined with a child name for clicks and screen
        /// lookups.
        /// </summary>
        private const string Wheel = "IdiomMain(Clone)/TurntableView/";
        /// <summary>
        /// Made with each test instance and disposed in Dispose, so whatever it keeps spans a
        /// single test.
        /// </summary>
        private readonly IdiomPlay.RecordKept _record = new IdiomPlay.RecordKept();

        public J09WheelTests(GameFixture game)
        {
        }

        public void Dispose()
        {
            _record.Dispose();
        }

        [Fact]
        public void ANewDayRefillsTheSpinsASpinGrantsTheRowItStopsOnAndTheLastSpinOfTheDayLocksTheWheel()
        {
            var now = ManagerMediator.SystemTimeManager.ServerTime;
            // A record with no spins left whose last spin was a full day earlier (24 * 3600 * 1000
            // ms) must show the full count of five when the wheel opens.
            IdiomPlay.Seed(role =>
            {
                role.RemainTimesTurntable = 0;
                role.LastTimeTurntable = now - 24 * 3600 * 1000L;
            });
            // Quoted because the object's name ends in a space.
            IdiomPlay.Click("\"IdiomMain(Clone)/Turntable \"");
            Assert.True(IdiomPlay.Shows(Wheel + "TurntableRemainTimes: 剩余次数：5/5"), GameFixture.Screen());
            IdiomPlay.Click(Wheel + "CloseTurntable");

            // One spin left with the last spin at the current time, so the same day keeps the
            // count at one instead of refilling it.
            IdiomPlay.Seed(role =>
            {
                role.RemainTimesTurntable = 1;
                role.LastTimeTurntable = now;
            });
            var model = IdiomPlay.Model;
            // Counts taken before the spin; afterwards only the one that matches the granted item
            // may have changed.
            int gold = model.Gold, hints = model.HintCount, unlocks = model.DeblockingCount;
            IdiomPlay.Click("\"IdiomMain(Clone)/Turntable \"");
            Assert.True(IdiomPlay.Shows(Wheel + "TurntableRemainTimes: 剩余次数：1/5"), GameFixture.Screen());
            IdiomPlay.Click(Wheel + "StartTurn");
            // The spin is charged at once, before the grant dialog shows up, which may take up to
            // six seconds.
            Assert.Equal(0, ManagerMediator.GameRecord.Role.RemainTimesTurntable);
            Assert.True(IdiomPlay.Shows("IdiomGetSomethingSuccess(Clone)/Panel/Value: ×", 6), GameFixture.Screen());
            var lines = GameFixture.Screen().Split('\n').Select(l => l.Trim()).ToList();
            // Single fails unless exactly one table row has both the shown item name and the shown
            // count, so the prize is identified without knowing where the wheel stopped.
            var row = Rows().Single(r => lines.Contains("IdiomGetSomethingSuccess(Clone)/Panel/Title/Value: 获得" + Item(r.ItemId).Name)
                && lines.Contains("IdiomGetSomethingSuccess(Clone)/Panel/Value: ×" + r.Count));
            // Item 1 adds to Gold, item 5 to HintCount and item 3 to DeblockingCount; a row for
            // any other item leaves all three as they were.
            Assert.Equal(gold + (row.ItemId == 1 ? (int)row.Count : 0), model.Gold);
            Assert.Equal(hints + (row.ItemId == 5 ? (int)row.Count : 0), model.HintCount);
            Assert.Equal(unlocks + (row.ItemId == 3 ? (int)row.Count : 0), model.DeblockingCount);
            IdiomPlay.Click("IdiomGetSomethingSuccess(Clone)/Panel/Ok");
            Assert.True(IdiomPlay.Gone("IdiomGetSomethingSuccess"), GameFixture.Screen());

            Assert.Contains(Wheel + "TurntableRemainTimes: 剩余次数：0/5", GameFixture.Screen());
            // A press with no spin left: five seconds later no grant dialog has opened and the
            // count is still zero.
            IdiomPlay.Click(Wheel + "StartTurn");
            GameFixture.Do("wait 5");
            Assert.DoesNotContain("IdiomGetSomethingSuccess", GameFixture.Screen());
            Assert.Equal(0, model.RemainTimesTurntable);
            IdiomPlay.Click(Wheel + "CloseTurntable");
            // Once closed, the wheel's objects are gone from the scene.
            Assert.Null(UnityEngine.GameObject.Find(Wheel + "StartTurn"));
        }

        [Fact]
        public void AStartWhileTheWheelSpinsLeavesTheRunningSpinAndTheSlotItReports()
        {
            IdiomPlay.Click("\"IdiomMain(Clone)/Turntable \"");
            var pointer = UnityEngine.Object.FindObjectOfType<IdiomMainUIView>().Pointer;
            var reported = new System.Collections.Generic.List<int>();
            pointer.Init(reported.Add);
            // A second start while the first still turns is ignored, so only slot 2 is reported,
            // and only once.
            pointer.StartTurn(1, 2, 8);
            pointer.StartTurn(1, 5, 8);
            Assert.True(GameFixture.WaitUntil(() => reported.Count > 0, 3));
            Assert.Equal(new[] { 2 }, reported);
            // -360 - 2 * 45 + 25 = -425 degrees, which DeltaAngle compares modulo 360 with the
            // pointer's stored angle of 295, allowing 3 degrees.
            Assert.Equal(0f, Mathf.DeltaAngle(pointer.transform.eulerAngles.z, -360 - 2 * 45 + 25), 3);
            IdiomPlay.Click(Wheel + "CloseTurntable");
        }

        private static TableTemplateZhuanPan[] Rows()
        {
            var rows = new System.Collections.Generic.List<TableTemplateZhuanPan>();
            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateZhuanPan>(rows.Add, null);
            return rows.ToArray();
        }

        private static TableTemplateItem Item(int id)
        {
            return ManagerMediator.DataManager.GetTableData<TableTemplateItem>(id);
        }
    }
}
