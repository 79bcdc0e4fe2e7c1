/*
 * Walks the promotion chain on IdiomMain and the companion screens. The first test seeds level 12
 * with role and home level 1 and no companions, then presses Promote three times: role level, home
 * level, then the seek draw. It checks that the one companion gained appears in both the model and
 * the record, opens the role and home level lists, and visits the gallery for one owned card and
 * one missing card. The second test starts with three seeks done and checks that a fourth seek
 * still ends in a reward and raises the count to 4. Both find objects by path through the
 * GameObject helper.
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
    /// J8: IdiomMain's Promote raises the role level, then the home level, then opens the
    /// seek-immortal draw, whose first seek gives a companion; Player and BuildClick list the role
    /// and home levels (IdiomRoleLevelUp), a level opens IdiomRoleInfo; the companion opens the
    /// gallery grouped by type, where an owned companion shows its portrait and a missing one its
    /// silhouette (IdiomXianYouInfo).
    /// </summary>
    [Collection("Game")]
    public class J08PromoteAndCompanionsTests : IDisposable
    {
        private readonly IdiomPlay.RecordKept _record = new IdiomPlay.RecordKept();

        public J08PromoteAndCompanionsTests(GameFixture game)
        {
        }

        public void Dispose()
        {
            _record.Dispose();
        }

        [Fact]
        public void PromoteRaisesRoleAndHomeThenASeekGivesACompanionShownInTheGalleryAndTheLevelListsOpenTheirInfo()
        {
            IdiomPlay.Seed(role =>
            {
                role.Level = 12;
                role.RoleLevel = 1;
                role.HomeLevel = 1;
                role.XunXianTimes = 0;
                // With GodFriends cleared, the drawn companion is the only owned card in the
                // gallery, which the Single call below relies on.
                role.GodFriends.Clear();
            });
            var model = IdiomPlay.Model;
            Assert.Contains("IdiomMain(Clone)/Promote/Text: 提升修为", GameFixture.Screen());
            // The Promote caption changes with each step, so it is checked before each press.
            IdiomPlay.Click("IdiomMain(Clone)/Promote");
            Assert.Equal(2, ManagerMediator.GameRecord.Role.RoleLevel);
            Assert.True(IdiomPlay.Shows("IdiomMain(Clone)/Player/Name/Value: 炼气"), GameFixture.Screen());
            Assert.Contains("IdiomMain(Clone)/Promote/Text: 提升境界", GameFixture.Screen());
            IdiomPlay.Click("IdiomMain(Clone)/Promote");
            Assert.Equal(2, ManagerMediator.GameRecord.Role.HomeLevel);
            Assert.True(IdiomPlay.Shows("IdiomMain(Clone)/Promote/Text: 去寻仙"), GameFixture.Screen());

            IdiomPlay.Click("IdiomMain(Clone)/Promote");
            // The draw screen's button may not exist yet, so it is polled for up to three seconds.
            Assert.True(GameFixture.WaitUntil(() => GameObject("IdiomXunXian(Clone)/Panel/Buttons/Xun1"), 3), GameFixture.Screen());
            IdiomPlay.Click("IdiomXunXian(Clone)/Panel/Buttons/Xun1");
            Assert.True(GameFixture.WaitUntil(() => model.GodFriends.Count == 1, 3), GameFixture.Screen());
            // The drawn companion's table row supplies the name expected in the reward title and
            // the id expected in the record.
            var friend = ManagerMediator.DataManager.GetTableData<com.bribevex.Common.TableTemplateGodFriends>(model.GodFriends[0]);
            Assert.True(IdiomPlay.Shows("IdiomGetSomethingSuccess(Clone)/Panel/Title/Value: 结交仙友 " + friend.RenWuName), GameFixture.Screen());
            Assert.Equal(new[] { friend.TemplateId }, ManagerMediator.GameRecord.Role.GodFriends);
            Assert.Equal(1, model.XunXianTimes);
            IdiomPlay.Click("IdiomGetSomethingSuccess(Clone)/Panel/Ok");
            Assert.True(IdiomPlay.Gone("IdiomXunXian"), GameFixture.Screen());
            // After the seek, Promote is gone and a tip counts the levels left before the next
            // promotion.
            Assert.True(IdiomPlay.Shows("IdiomMain(Clone)/NoEnoughTip: 再过4关可提升修为"), GameFixture.Screen());
            Assert.Null(UnityEngine.GameObject.Find("IdiomMain(Clone)/Promote"));

            IdiomPlay.Click("IdiomMain(Clone)/Player");
            Assert.True(IdiomPlay.Shows("IdiomRoleLevelUp(Clone)/Panel/Current/Name: 炼气"), GameFixture.Screen());
            Assert.Contains("IdiomRoleLevelUp(Clone)/Panel/Title/Value: 修为", GameFixture.Screen());
            // The row is found by its shown name, and Single fails if no row or more than one
            // shows it.
            var zhuJi = Object.FindObjectsOfType<IdiomRoleLevelUpUIView.IdiomRoleLevelUpElementView>().Single(e => e.Name.text == "筑基");
            // Rows share paths, so the row's Click component goes through Tap, which adds its #N
            // place.
            IdiomPlay.Tap(zhuJi.Click);
            Assert.True(IdiomPlay.Shows("IdiomRoleInfo(Clone)/Panel/Name/Value: 筑基"), GameFixture.Screen());
            Assert.Contains("IdiomRoleInfo(Clone)/Panel/Desc: 根基稳固，出口成章。", GameFixture.Screen());
            IdiomPlay.Click("IdiomRoleInfo(Clone)/Panel/Cancel");
            IdiomPlay.Click("IdiomRoleLevelUp(Clone)/Panel/Cancel");
            Assert.True(IdiomPlay.Gone("IdiomRoleLevelUp"), GameFixture.Screen());
            IdiomPlay.Click("IdiomMain(Clone)/BuildClick");
            Assert.True(IdiomPlay.Shows("IdiomRoleLevelUp(Clone)/Panel/Current/Name: 竹林小院"), GameFixture.Screen());
            IdiomPlay.Click("IdiomRoleLevelUp(Clone)/Panel/Cancel");
            Assert.True(IdiomPlay.Gone("IdiomRoleLevelUp"), GameFixture.Screen());

            const string element = "IdiomMain(Clone)/XianYou/ScrollView/Viewport/Content/00/Element1";
            // Element1 in the first scroll row opens the gallery. It is polled because it may not
            // exist at once.
            Assert.True(GameFixture.WaitUntil(() => GameObject(element), 1), GameFixture.Screen());
            IdiomPlay.Click(element);
            Assert.True(IdiomPlay.Shows("IdiomXianYouTuJian ("), GameFixture.Screen());
            var screen = GameFixture.Screen();
            Assert.Contains("/Title/Value: 八仙", screen);
            Assert.Contains("/Title/Value: 天神", screen);
            Assert.Contains("/Title/Value: 仙女", screen);
            // The cards are gathered once and reused, and owned and missing cards are told apart
            // by which child is active.
            var cards = Object.FindObjectsOfType<IdiomXianYouTuJianElementView>();
            var owned = cards.Single(c => c.HaveXianYou.activeInHierarchy);
            Assert.Equal(friend.RenWuName, owned.Name.text);
            IdiomPlay.Tap(owned.ClickSelect);
            Assert.True(IdiomPlay.Shows("IdiomXianYouInfo(Clone)/Panel/Name/Value: " + friend.RenWuName), GameFixture.Screen());
            // An owned companion's info shows the HaveXianYou body and no NoXianYou, and a missing
            // one shows the reverse.
            Assert.True(GameObject("IdiomXianYouInfo(Clone)/Panel/HaveXianYou/Body"));
            Assert.False(GameObject("IdiomXianYouInfo(Clone)/Panel/NoXianYou"));
            IdiomPlay.Click("IdiomXianYouInfo(Clone)/Panel/Cancel");
            Assert.True(IdiomPlay.Gone("IdiomXianYouInfo"), GameFixture.Screen());
            // First picks any missing card, and the expected name is taken from that card, so the
            // check holds whichever card it is.
            var missing = cards.First(c => c.NoXianYou.gameObject.activeInHierarchy);
            IdiomPlay.Tap(missing.ClickSelect);
            Assert.True(IdiomPlay.Shows("IdiomXianYouInfo(Clone)/Panel/Name/Value: " + missing.Name.text), GameFixture.Screen());
            Assert.True(GameObject("IdiomXianYouInfo(Clone)/Panel/NoXianYou"));
            Assert.False(GameObject("IdiomXianYouInfo(Clone)/Panel/HaveXianYou"));
            IdiomPlay.Click("IdiomXianYouInfo(Clone)/Panel/Cancel");
            IdiomPlay.Click("IdiomXianYouTuJian(Clone)/Panel/Cancel");
            Assert.True(IdiomPlay.Gone("IdiomXianYouTuJian"), GameFixture.Screen());
        }

        [Fact]
        public void PastTheThirdSeekTheFourthSeekRowOpensADrawFromTheWeightedPool()
        {
            IdiomPlay.Seed(role =>
            {
                // Role level 5 and home level 4 at level 71, with three seeks done, put Promote on
                // the seek step, as its caption confirms.
                role.Level = 71;
                role.RoleLevel = 5;
                role.HomeLevel = 4;
                role.XunXianTimes = 3;
            });
            Assert.Contains("IdiomMain(Clone)/Promote/Text: 去寻仙", GameFixture.Screen());
            IdiomPlay.Click("IdiomMain(Clone)/Promote");
            Assert.True(GameFixture.WaitUntil(() => GameObject("IdiomXunXian(Clone)/Panel/Buttons/Xun1"), 3), GameFixture.Screen());
            IdiomPlay.Click("IdiomXunXian(Clone)/Panel/Buttons/Xun1");
            Assert.True(GameFixture.WaitUntil(() => GameObject("IdiomGetSomethingSuccess(Clone)/Panel/Ok"), 3), GameFixture.Screen());
            Assert.Equal(4, IdiomPlay.Model.XunXianTimes);
            IdiomPlay.Click("IdiomGetSomethingSuccess(Clone)/Panel/Ok");
            Assert.True(IdiomPlay.Gone("IdiomXunXian"), GameFixture.Screen());
            // After the fourth seek, the tip counts 10 levels to the next step.
            Assert.True(IdiomPlay.Shows("IdiomMain(Clone)/NoEnoughTip: 再过10关可提升境界"), GameFixture.Screen());
        }

        /// <summary>
        /// GameObject.Find returns only active objects, so this is true only while an active object
        /// sits at the path.
        /// </summary>
        private static bool GameObject(string path)
        {
            return UnityEngine.GameObject.Find(path) != null;
        }
    }
}
