/*
 * Checks the requests that boot sent under the /feidou/ path, read from StandInServer.Requests
 * after the login report (the last one) has arrived. It compares fields against the channel
 * config, the answers with LoginModel, and the login report's sign with an MD5 worked out here.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context.Game.Login;
using Stubs.Servers;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class J23FeiDouReportTests
    {
        public J23FeiDouReportTests(GameFixture game)
        {
        }

        [Fact]
        public void BootGetsTheDataAndPostsTheStartRegisterAndSignedLoginReports()
        {
            Assert.True(GameFixture.WaitUntil(() => Received("local.login.php") != null, 10), "no FeiDou login report");
            var channel = ManagerMediator.ConfigManager.ChannelConfig;

            var getData = Received("client.getdata.php");
            Assert.Equal("ip", getData.Fields["type"]);
            // The getdata answer has the form "x:ip", and the part after the first colon is the ip
            // that LoginModel stores.
            Assert.Equal(getData.Answer.Split(':')[1], Singleton<LoginModel>.Instance.ip);

            var start = Received("client.starts.php");
            Assert.Equal(channel.FeiDouThirdRegGameId.ToString(), start.Fields["gameid"]);
            Assert.StartsWith("OK:", start.Answer);

            var register = Received("client.thirdreg.php");
            // The register answer splits on colons. Part 0 is "OK", and parts 2 and 3 are the
            // username and password that the login report must send again.
            var account = register.Answer.Split(':');
            Assert.Equal("OK", account[0]);

            var report = Received("local.login.php");
            var f = report.Fields;
            Assert.Equal(account[2], f["username"]);
            Assert.Equal(account[3], f["password"]);
            // The sign is the MD5 of timestamp, username, ip, game id, server id, password, the
            // literal "1" and the key, joined in that order with no separators.
            Assert.Equal(Md5(f["timestamp"] + f["username"] + f["ip"] + channel.FeiDouThirdRegGameId + channel.FeiDouThirdRegServerId
                + f["password"] + "1" + channel.FeiDouThirdRegKey), f["sign"]);
            Assert.StartsWith("OK:", report.Answer);
        }

        private static ReceivedRequest Received(string endpoint)
        {
            // Returns the most recent request to that endpoint, or null when there is none. The
            // wait at the start of the test depends on that null.
            return StandInServer.Requests.LastOrDefault(r => r.Path == "/feidou/" + endpoint);
        }

        private static string Md5(string text)
        {
            using (var md5 = MD5.Create())
            {
                // Lowercase hex, two characters per byte, which gives 32 characters to compare
                // with the sign field.
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }
    }
}
