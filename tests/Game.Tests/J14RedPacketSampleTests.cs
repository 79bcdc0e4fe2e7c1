/*
 * Runs the red-packet sample as a separate dotnet process driven through standard input, then
 * checks its captured output. Both tests send an init call, screen dumps and the A and S keys, and
 * differ only in the init. The first expects the remote config address to be logged along with a
 * hasRedPacket message. The second expects no config load and a login message. Both parse the
 * balance before, the opened amount and the balance after, and require the sum to match.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class J14RedPacketSampleTests
    {
        [Fact]
        public void TheSampleLoadsTheConfigLogsInAndKeyAPollsAndKeySOpensThePacket()
        {
            var output = RunSample("send example InitFun1", "wait 2", "screen", "key A", "wait 2", "key S", "wait 2", "screen");

            Assert.Contains("加载远端配置地址:https://game.example/redpacket/1.1.0.json", output);
            Assert.Contains("收到服务器消息{\"hasRedPacket\":true}", output);
            AssertOpenedOnTopOfTheBalance(output);
            Assert.Contains("CashLimitText: 满100元可以提现", output);
        }

        [Fact]
        public void InitWithServerAddressesLogsInThereWithoutAConfig()
        {
            var output = RunSample("send example InitFun3", "wait 2", "screen", "key A", "wait 2", "key S", "wait 2", "screen");

            Assert.DoesNotContain("加载远端配置地址", output);
            Assert.Contains("收到服务器消息login", output);
            AssertOpenedOnTopOfTheBalance(output);
        }

        private static void AssertOpenedOnTopOfTheBalance(string output)
        {
            // Each regex takes its first match. If the text is absent, Groups[1] is empty and
            // decimal.Parse throws. For example, a before of 0.5 and an opened 0.3 must give an
            // after of 0.8.
            var before = Yuan(Regex.Match(output, @"GetCash/CashNum: ([\d.]+)元").Groups[1].Value);
            var opened = Yuan(Regex.Match(output, @"CurrRedNum: ([\d.]+)元").Groups[1].Value);
            var after = Yuan(Regex.Match(output, @"AllRedNum: 余额：([\d.]+)元").Groups[1].Value);
            Assert.True(opened > 0, output);
            Assert.Equal(before + opened, after);
        }

        private static decimal Yuan(string text)
        {
            return decimal.Parse(text, CultureInfo.InvariantCulture);
        }

        private static string RunSample(params string[] commands)
        {
            var player = typeof(UnityPlayer.Host).Assembly.Location;
            // Each run gets a new temp folder, passed as --data, so no two runs share that path.
            var data = Path.Combine(Path.GetTempPath(), "j14-" + Guid.NewGuid().ToString("N"));
            var start = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = Path.GetDirectoryName(player),
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            start.ArgumentList.Add(player);
            start.ArgumentList.Add("example");
            start.ArgumentList.Add("--data");
            start.ArgumentList.Add(data);
            using (var process = Process.Start(start))
            {
                // Reading starts before any command is written, so a full output pipe can't stall
                // the sample. "quit" is sent last, the process must exit within 60 s, and only
                // then is the output taken.
                var output = process.StandardOutput.ReadToEndAsync();
                foreach (var command in commands)
                {
                    process.StandardInput.WriteLine(command);
                }
                process.StandardInput.WriteLine("quit");
                Assert.True(process.WaitForExit(60000), "the sample did not quit");
                return output.Result;
            }
        }
    }
}
