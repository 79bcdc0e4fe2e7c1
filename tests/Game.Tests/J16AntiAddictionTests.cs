/*
 * Drives the real-name check and the play limits that follow GotoLogin, using the shared
 * SystemSetting record and the server clock. The constructor saves the settings it will change and
 * the app info's next version, then sets the next version to the installed one. Dispose puts all
 * of them back, saves the record and reopens IdiomMain. IdNumber builds 18-character ID numbers
 * with a valid check character for a chosen birth date. LogInAsATenYearOldAt moves the server
 * clock for one login, then restores the clock and the manager.
 */
using System;
using System.Linq;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context.Game.Login;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J16: with the app info asking for it (the installed version is the app info's next version),
    /// AntiAddictionManager.Init runs two seconds after GotoLogin.
    /// </summary>
    [Collection("Game")]
    public class J16AntiAddictionTests : IDisposable
    {
        private const string RealName = "RealNameAuthentication(Clone)/Panel/";
        /// <summary>
        /// The app info row for the running bundle; its NextVersion is changed for each test and
        /// restored in Dispose.
        /// </summary>
        private readonly AppInfoConfig.AppInfo _row = ConfigManager.AppInfoConfig.GetAppByBundleID(Application.identifier);
        private readonly string _nextVersion;
        private readonly SystemSetting _system = ManagerMediator.GameRecord.System;
        private readonly string _name, _idCard;
        private readonly long _stopTime, _endTime;

        public J16AntiAddictionTests(GameFixture game)
        {
            _nextVersion = _row.NextVersion;
            _name = _system.Name;
            _idCard = _system.IdCard;
            _stopTime = _system.StopTime;
            _endTime = _system.EndTime;
            // Making the installed version equal the next version is what asks for the
            // anti-addiction check.
            _row.NextVersion = Application.version;
        }

        public void Dispose()
        {
            _row.NextVersion = _nextVersion;
            _system.Name = _name;
            _system.IdCard = _idCard;
            _system.StopTime = _stopTime;
            _system.EndTime = _endTime;
            // Saved so the restored name, ID and limits also hold in the stored record for later
            // tests.
            ManagerMediator.GameRecord.Save();
            // Reopens the main screen and gives it a tenth of a second to open, since later tests
            // click on it.
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.IdiomMain });
            GameFixture.Do("wait 0.1");
        }

        [Fact]
        public void WithNoStoredNameTheRealNameCheckOpensRefusesBadInputAndSetsTheLimitsByAge()
        {
            // With both values empty, GotoLogin opens the real-name dialog within three seconds.
            _system.Name = string.Empty;
            _system.IdCard = string.Empty;
            Singleton<LoginModel>.Instance.GotoLogin();
            Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().Contains("RealNameAuthentication"), 3), GameFixture.Screen());

            // Each refusal is detected by a Text showing the expected prompt within two seconds,
            // and the stored name stays empty throughout.
            GameFixture.Do("click " + RealName + "Sure");
            Assert.True(Prompted("请输入姓名！"));
            GameFixture.Do("type " + RealName + "NameInputField 张小明");
            // Eleven digits, short of the 18 characters of a full number, must be refused as
            // invalid.
            GameFixture.Do("type " + RealName + "IDNumberInputField 11010120101");
            GameFixture.Do("click " + RealName + "Sure");
            Assert.True(Prompted("请输入有效的身份证号！"));

            var idNumber = IdNumber(DateTime.Now.Year - 15);
            // The same number with its last character swapped for a different one ('0' becomes
            // '1', anything else becomes '0'), so only the check character is wrong.
            GameFixture.Do("type " + RealName + "IDNumberInputField " + idNumber.Substring(0, 17) + (idNumber[17] == '0' ? '1' : '0'));
            GameFixture.Do("click " + RealName + "Sure");
            Assert.True(Prompted("身份证件号无效"));
            Assert.Empty(_system.Name);

            // A valid number paired with '&' in the name is refused by the name check.
            GameFixture.Do("type " + RealName + "NameInputField 张小明&");
            GameFixture.Do("type " + RealName + "IDNumberInputField " + idNumber);
            GameFixture.Do("click " + RealName + "Sure");
            Assert.True(Prompted("真实姓名无效"));
            Assert.Empty(_system.Name);

            GameFixture.Do("type " + RealName + "NameInputField 张小明");
            GameFixture.Do("click " + RealName + "Sure");
            Assert.True(GameFixture.WaitUntil(() => !GameFixture.Screen().Contains("RealNameAuthentication"), 5), GameFixture.Screen());
            Assert.Equal("张小明", _system.Name);
            // For a 15-year-old the stop falls about two hours from now (119 to 120 minutes,
            // allowing for time already passed), and the end follows ten minutes after the stop.
            Assert.InRange(_system.StopTime - ManagerMediator.SystemTimeManager.ServerTime, 119 * 60000L, 120 * 60000L);
            Assert.Equal(10 * 60000L, _system.EndTime - _system.StopTime);
        }

        [Fact]
        public void APlayerWhoseBirthdayIsStillToComeThisYearIsCountedAtTheYoungerAge()
        {
            // The birth date is tomorrow's month and day, 18 years before tomorrow's year, so that
            // birthday has not come yet and the age is 17. Taking tomorrow's year keeps this true
            // on 31 December too, when tomorrow falls in the next year.
            var tomorrow = DateTime.Today.AddDays(1);
            _system.Name = "张小明";
            _system.IdCard = IdNumber(tomorrow.Year - 18, tomorrow.ToString("MMdd"));
            _system.StopTime = 0;
            _system.EndTime = 0;
            Singleton<LoginModel>.Instance.GotoLogin();
            // A stop time is set only for a minor, so if it stays zero the player was taken for an
            // adult.
            Assert.True(GameFixture.WaitUntil(() => _system.StopTime != 0, 3), "an adult has no play limit");
            Assert.Equal(17, Singleton<AntiAddictionManager>.Instance.Age);
            Assert.InRange(_system.StopTime - ManagerMediator.SystemTimeManager.ServerTime, 119 * 60000L, 120 * 60000L);
        }

        [Fact]
        public void ABreakKeptInTheRecordHoldsAcrossARestartAndItsWindowCountsDownToTheEnd()
        {
            _system.Name = "张小明";
            _system.IdCard = IdNumber(DateTime.Now.Year - 15);
            var now = ManagerMediator.SystemTimeManager.ServerTime;
            // A break that began a minute ago and ends in a minute: the login must show the break
            // and keep the stored end, and the panel must close within 65 seconds, once the end
            // has passed.
            _system.StopTime = now - 60000;
            _system.EndTime = now + 60000;
            Singleton<LoginModel>.Instance.GotoLogin();
            Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().Contains("AntiAddiction(Clone)/Panel/Tip: 根据健康游戏规定"), 3), GameFixture.Screen());
            Assert.Equal(now + 60000, _system.EndTime);
            Assert.True(GameFixture.WaitUntil(() => !GameFixture.Screen().Contains("AntiAddiction"), 65), GameFixture.Screen());
        }

        [Fact]
        public void AnUnderThirteenPlayerStartingAfterNineInTheEveningIsBarredUntilEightTheNextMorning()
        {
            var clock = ManagerMediator.SystemTimeManager;
            // Today at 22:00 (22 * 3,600,000 ms after midnight), which is after nine in the
            // evening.
            LogInAsATenYearOldAt(clock.GetStartTimeOfToday() + 22 * 3600000L, manager =>
            {
                Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().Contains("AntiAddiction(Clone)/Panel/Tip"), 3), GameFixture.Screen());
                // The stop is set at the login itself, within five seconds, and the end is
                // tomorrow at eight.
                Assert.InRange(clock.ServerTime - _system.StopTime, 0, 5000);
                Assert.Equal(manager.Tomorrow8Timestamp, _system.EndTime);
            });
        }

        [Fact]
        public void AnUnderThirteenPlayerStartingAtHalfPastEightInTheEveningStopsAtNine()
        {
            // Tomorrow's evening, so the stop and end observers stay quiet for the rest of the run.
            var clock = ManagerMediator.SystemTimeManager;
            // Tomorrow at 20:30: one day of 86,400,000 ms plus 20 hours and 30 minutes.
            LogInAsATenYearOldAt(clock.GetStartTimeOfToday() + 86400000L + 20 * 3600000L + 30 * 60000L, manager =>
            {
                Assert.True(GameFixture.WaitUntil(() => _system.StopTime != 0, 3), "no limit was set");
                Assert.Equal(manager.Today21Timestamp, _system.StopTime);
                Assert.Equal(manager.Tomorrow8Timestamp, _system.EndTime);
            });
        }

        [Fact]
        public void TimesFollowTheDevicesClockInSummerTime()
        {
            var zone = Environment.GetEnvironmentVariable("TZ");
            // Berlin is two hours ahead of UTC on 1 July, so 12:00 UTC is 14:00 local time.
            // ClearCachedData makes the local zone be read again from TZ, both here and when TZ is
            // restored.
            Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
            TimeZoneInfo.ClearCachedData();
            try
            {
                var noon = new DateTimeOffset(2026, 7, 1, 12, 0, 0, TimeSpan.Zero).ToUnixTimeMilliseconds();
                Assert.Equal(new DateTime(2026, 7, 1, 14, 0, 0), SystemTimeManager.ConvertUTCDateTime(noon));
                Assert.Equal(noon, SystemTimeManager.ConvertDateTimeToUTC(new DateTime(2026, 7, 1, 14, 0, 0)));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        private void LogInAsATenYearOldAt(long serverTime, Action<AntiAddictionManager> check)
        {
            var clock = ManagerMediator.SystemTimeManager;
            var manager = Singleton<AntiAddictionManager>.Instance;
            _system.Name = "张小明";
            _system.IdCard = IdNumber(DateTime.Now.Year - 10);
            _system.StopTime = 0;
            _system.EndTime = 0;
            // The clock is moved before GotoLogin so the check sees the chosen time.
            clock.ServerTime = serverTime;
            try
            {
                Singleton<LoginModel>.Instance.GotoLogin();
                check(manager);
            }
            finally
            {
                // Even when the check fails, this puts back the device's current time and the
                // limits from before the test, reloads them into the manager and closes the break
                // panel.
                clock.ServerTime = SystemTimeManager.ConvertDateTimeToUTC(DateTime.Now);
                _system.StopTime = _stopTime;
                _system.EndTime = _endTime;
                manager.LoadData();
                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.AntiAddiction);
            }
        }

        private static bool Prompted(string text)
        {
            return GameFixture.WaitUntil(() => UnityEngine.Object.FindObjectsOfType<Text>().Any(t => t.text == text), 2);
        }

        private static string IdNumber(int birthYear, string monthDay = "0615")
        {
            // Six fixed digits, the birth year, month and day, and 123 make 17 digits. The last
            // character is chosen by the sum of digit-times-weight products mod 11; for 2011 and
            // 0615 the sum is 149, 149 mod 11 = 6, and index 6 gives '6'.
            var id = "110101" + birthYear + monthDay + "123";
            var weights = new[] { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
            var sum = id.Select((c, i) => (c - '0') * weights[i]).Sum();
            return id + "10X98765432"[sum % 11];
        }
    }
}
