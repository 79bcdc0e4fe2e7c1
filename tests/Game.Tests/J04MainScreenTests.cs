/*
 * Drives the main screen through the text dump from GameFixture.Screen(), where each element
 * appears as a path with its value. The test seeds 120 gold and companions 1 to 9, then checks the
 * title bar. It spends a stamina point by entering a board and quitting it. It toggles music and
 * sound twice each, so both end as they started. Last, it matches a companion's bubble against the
 * table lines of those nine companions, and RecordKept restores the role record in Dispose.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.SDK;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J4: IdiomMain's title bar (stamina, its recovery countdown once a point is spent, gold), the
    /// music and sound toggles (GameRecord and the audio channels), and an owned companion's speech
    /// bubble (one of its table lines) in the companion scroll.
    /// </summary>
    [Collection("Game")]
    public class J04MainScreenTests : IDisposable
    {
        private const string Title = "IdiomMain(Clone)/IdiomUITitleElementView/";
        private readonly IdiomPlay.RecordKept _record = new IdiomPlay.RecordKept();

        public J04MainScreenTests(GameFixture game)
        {
        }

        public void Dispose()
        {
            _record.Dispose();
        }

        [Fact]
        public void TheTitleCountsDownASpentStaminaPointTheTogglesSwitchMusicAndSoundAndACompanionSpeaks()
        {
            IdiomPlay.Seed(role =>
            {
                role.Gold = 120;
                role.GodFriends = Enumerable.Range(1, 9).ToList();
            });
            var screen = GameFixture.Screen();
            // Seed zeroes RecoverTiLiEndTime, and the bar is expected at 30 with the full-state
            // text and no countdown.
            Assert.Contains(Title + "TiLi/Value: 30", screen);
            Assert.Contains(Title + "TiLi/State: 已满", screen);
            Assert.Contains(Title + "Gold/Value: 120", screen);

            // Entering a board spends a point, and quitting before answering keeps it spent, which
            // leaves 29.
            IdiomPlay.Click("IdiomMain(Clone)/GoToAnswer");
            IdiomPlay.OpenBoard();
            IdiomPlay.Click("IdiomFillInTheBlank(Clone)/Quit");
            Assert.True(IdiomPlay.Shows(Title + "TiLi/Value: 29"), GameFixture.Screen());
            // Any value from 05:00 down to 04:50 passes, because the screen is polled for up to
            // two seconds after the point is spent.
            var countdown = new Regex(Regex.Escape(Title) + @"TiLi/State: 0(4:5\d|5:00)");
            Assert.True(GameFixture.WaitUntil(() => countdown.IsMatch(GameFixture.Screen()), 2), GameFixture.Screen());
            // A second entry after the quit is expected to cost no further point. The level is
            // then finished so that the main screen returns.
            IdiomPlay.Click("IdiomMain(Clone)/GoToAnswer");
            IdiomPlay.OpenBoard();
            Assert.Equal(29, IdiomPlay.Model.TiLi);
            IdiomPlay.FinishLevelAndGoHome();

            var system = ManagerMediator.GameRecord.System;
            var music = system.IsMusicOn;
            var bgm = UnitySingletonPersistent<UnitySDKManager>.Instance.transform.Find("AudioRoot/Bgm0").GetComponent<AudioSource>();
            IdiomPlay.Click("IdiomMain(Clone)/Music");
            Assert.Equal(!music, system.IsMusicOn);
            // The Close child exists only while music is off. While music is on, Bgm0 must be
            // playing the clip named main.
            Assert.Equal(music, GameObject.Find("IdiomMain(Clone)/Music/Close") != null);
            Assert.Equal(!music, bgm.isPlaying && bgm.clip.name == "main");
            IdiomPlay.Click("IdiomMain(Clone)/Music");
            Assert.Equal(music, system.IsMusicOn);
            // The wait gives the music time to resume or stop before isPlaying is read.
            GameFixture.Do("wait 1.1");
            Assert.Equal(music, bgm.isPlaying);

            var sound = system.IsSoundEffectOn;
            IdiomPlay.Click("IdiomMain(Clone)/SoundEffect");
            Assert.Equal(!sound, system.IsSoundEffectOn);
            Assert.Equal(sound, GameObject.Find("IdiomMain(Clone)/SoundEffect/Close") != null);
            IdiomPlay.Click("IdiomMain(Clone)/SoundEffect");
            Assert.Equal(sound, system.IsSoundEffectOn);

            const string bubble = "/QiPao/QiPaoBg/Value: ";
            Assert.True(IdiomPlay.Shows(bubble, 40), GameFixture.Screen());
            // The first dump line holding the bubble is taken. Its text after the marker must be
            // one of the nine companions' lines, passed through LanguageManager.ToContent.
            var said = GameFixture.Screen().Split('\n').First(l => l.Contains(bubble));
            Assert.StartsWith("  IdiomMain(Clone)/XianYou/ScrollView/Viewport/Content/", said);
            var lines = Enumerable.Range(1, 9).Select(id => ManagerMediator.DataManager.GetTableData<TableTemplateGodFriends>(id))
                .SelectMany(friend => friend.SaySomemthingId.Select(line => LanguageManager.ToContent(line)));
            Assert.Contains(said.Substring(said.IndexOf(bubble) + bubble.Length), lines);
        }
    }
}
