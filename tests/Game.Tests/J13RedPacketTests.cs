/*
 * Exercises the red-packet flow through the game's red-packet manager and the recorded server
 * requests. After login, it checks a zero balance and the cash-out minimum tip. It then opens two
 * polled packets and checks that the balance adds them. Next it walks the cash-out form through
 * each validation prompt before a valid submit. The cash-out is checked in the balance, the record
 * screen, the server's answer and PlayerPrefs, where the balance sits under a key prefixed with
 * the player id.
 */
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using jalrorio;
using Stubs.Servers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class J13RedPacketTests
    {
        public J13RedPacketTests(GameFixture game)
        {
        }

        [Fact]
        public void APolledPacketIsOpenedFreeThenByVideoAndTheBalanceIsCashedOutOnceTheFormIsRight()
        {
            Assert.True(GameFixture.WaitUntil(() => RedPacketManager.IsInitSuccess, 10), "no red-packet login");
            var manager = RedPacketManager.Instance;
            var id = manager.playerId;
            Assert.True(id > 0);

            Click("RedEnvelope/GetCash");
            // A fresh player starts with a zero balance.
            Assert.True(GameFixture.WaitUntil(() => TextOf("AllRedNum") == "余额：0元", 2), GameFixture.Screen());
            CloseEnvelope();
            Click("RedPacketButtonElementView/Button/GetCash");
            Click("GoCashButton");
            // With a zero balance, cashing out only shows the tip naming the 1.00 yuan minimum.
            Assert.True(GameFixture.WaitUntil(() => TextOf("CashTipsText") == "红包金额达到1.00元方可提现", 2), GameFixture.Screen());
            Click("CashTipsClose");
            CloseEnvelope();

            var poll = Stopwatch.StartNew();
            var first = OpenWaitingPacket(manager);
            Assert.Equal(first, ShownBalance());
            CloseEnvelope();

            // Sleeps until 50.5 s after the first poll began. For example, if the first open took
            // 12 s, it sleeps 38.5 s. Math.Max keeps the sleep at zero if opening took longer.
            Thread.Sleep(System.TimeSpan.FromSeconds(System.Math.Max(0, 50.5 - poll.Elapsed.TotalSeconds)));
            var second = OpenWaitingPacket(manager);
            // The shown balance must equal the sum of both packets, compared as decimals.
            Assert.Equal(first + second, ShownBalance());

            Click("GoCashButton");
            Assert.True(GameFixture.WaitUntil(() => GameObject.Find("SubmitButton") != null, 2), GameFixture.Screen());
            // Each submit with a missing or malformed field must show its own prompt. A 10-digit
            // phone number and one containing a letter get different messages.
            Assert.True(Submitted("请输入姓名"));
            GameFixture.Do("type NameInput 张三");
            Assert.True(Submitted("请输入支付宝账号"));
            GameFixture.Do("type AccountInput zhangsan@example.com");
            Assert.True(Submitted("请输入手机号"));
            GameFixture.Do("type PhoneInput 1380013800");
            Assert.True(Submitted("请输入正确的手机号"));
            // No cash-out request may have been sent while the form was invalid.
            Assert.DoesNotContain(StandInServer.Requests, r => r.Path.EndsWith("cash/trigger/v2"));
            GameFixture.Do("type PhoneInput 1380013800x");
            Assert.True(Submitted("手机号码格式不正确"));
            // The result screen's close button must not exist before a valid submit.
            Assert.Null(GameObject.Find("SubInfoClose"));

            GameFixture.Do("type PhoneInput 13800138000");
            Click("SubmitButton");
            Assert.True(GameFixture.WaitUntil(() => TextOf("AccountText") == "zhangsan@example.com（已绑定）", 5), GameFixture.Screen());
            // A successful cash-out takes 1 yuan off the balance, matching the record's 1-yuan
            // amount.
            Assert.Equal(first + second - 1, ShownBalance());
            Click("SubInfoClose");
            Assert.True(GameFixture.WaitUntil(() => GameObject.Find("CashRecordButton") != null, 5), GameFixture.Screen());
            Click("CashRecordButton");
            Assert.True(GameFixture.WaitUntil(() => TextOf("RecordCashNum") == "金额:1元", 2), GameFixture.Screen());
            // The record ID starts with its order-number label. The next eight characters must
            // appear in the server's cash-out answer, and the ID ends with the player id.
            var cashOut = StandInServer.Requests.Last(r => r.Path.EndsWith("cash/trigger/v2")).Answer;
            Assert.Contains(TextOf("RecordID").Substring("订单号:".Length, 8), cashOut);
            Assert.EndsWith(id.ToString(), TextOf("RecordID"));
            Click("CashRecordClose");
            CloseEnvelope();

            Assert.Equal(id.ToString(), PlayerPrefs.GetString("PlayerId"));
            // The balance is stored under the id-prefixed key and compared as a float to three
            // decimals. The -1 default makes a missing key fail, and the unprefixed key must not
            // exist.
            Assert.Equal((float)(first + second - 1), PlayerPrefs.GetFloat(id + "PlayerMoney", -1f), 3);
            Assert.False(PlayerPrefs.HasKey("PlayerMoney"));
        }

        /// <summary>
        /// Forces a poll, then takes the packet through the video button and the open button.
        /// Returns the opened amount, which must be 0.01–10 yuan.
        /// </summary>
        private static decimal OpenWaitingPacket(RedPacketManager manager)
        {
            manager.CheckRedPacket();
            Assert.True(GameFixture.WaitUntil(() => GameObject.Find("RedPacketButtonElementView/Button/GetAD") != null, 5), GameFixture.Screen());
            Click("RedPacketButtonElementView/Button/GetAD");
            Assert.True(GameFixture.WaitUntil(() => GameObject.Find("WaitOpenButton") != null, 2), GameFixture.Screen());
            Click("WaitOpenButton");
            Assert.True(GameFixture.WaitUntil(() => GameObject.Find("CurrRedNum") != null, 5), GameFixture.Screen());
            var amount = Yuan(TextOf("CurrRedNum"));
            Assert.InRange(amount, 0.01m, 10m);
            return amount;
        }

        private static void CloseEnvelope()
        {
            Click("HaveOpenClose");
            Assert.True(GameFixture.WaitUntil(() => GameObject.Find("RedEnvelope/Mask") == null, 2), GameFixture.Screen());
        }

        /// <summary>
        /// Waits 0.2 s, then requires the click command to return an empty reply.
        /// </summary>
        private static void Click(string path)
        {
            GameFixture.Do("wait 0.2");
            Assert.Equal("", GameFixture.Do("click " + path));
        }

        /// <summary>
        /// Submits and reports whether any Text shows the prompt within 5 s.
        /// </summary>
        private static bool Submitted(string prompt)
        {
            Click("SubmitButton");
            return GameFixture.WaitUntil(() => Object.FindObjectsOfType<Text>().Any(t => t.text == prompt), 5);
        }

        private static decimal ShownBalance()
        {
            // Drops the balance label in front of the number before parsing.
            return Yuan(TextOf("AllRedNum").Substring("余额：".Length));
        }

        private static decimal Yuan(string text)
        {
            // Trims the trailing yuan sign and parses with the invariant culture, so '.' is always
            // the decimal point.
            return decimal.Parse(text.TrimEnd('元'), CultureInfo.InvariantCulture);
        }

        private static string TextOf(string name)
        {
            var go = GameObject.Find(name);
            // Null when no object has that name.
            return go == null ? null : go.GetComponent<Text>().text;
        }
    }
}
