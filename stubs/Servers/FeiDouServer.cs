// Stands in for the FeiDou platform's report endpoints (route /feidou/), form POSTs answered as
// colon-separated text, "OK:..." or "ERROR:<reason>". The game ids and their sign keys are the platform's
// (servers.json "feidou"). client.getdata.php with type=ip answers the caller's address; client.starts.php
// counts the starts of a device; client.thirdreg.php registers a third-party account once per game and
// answers its uid, user name and password; local.login.php checks the user, the password and the MD5 sign
// (timestamp+username+ip+gameid+serverid+password+logintype+key) and answers the login. Every request is
// in StandInServer.Requests; accounts and start counts are kept.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Stubs.Servers
{
    public sealed class FeiDouAccount
    {
        public int GameId { get; set; }
        public string ThirdAccount { get; set; }
        public int Uid { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public int Logins { get; set; }

        internal FeiDouAccount Copy()
        {
            return (FeiDouAccount)MemberwiseClone();
        }
    }

    public static class FeiDouServer
    {
        private const string FileName = "feidou.json";
        private static readonly object s_lock = new object();

        private sealed class State
        {
            public List<FeiDouAccount> Accounts { get; set; } = new List<FeiDouAccount>();
            public Dictionary<string, int> Starts { get; set; } = new Dictionary<string, int>();
        }

        private static State s_state = new State();

        public static IReadOnlyList<FeiDouAccount> Accounts
        {
            get
            {
                lock (s_lock)
                {
                    return s_state.Accounts.Select(a => a.Copy()).ToArray();
                }
            }
        }

        internal static void Load()
        {
            lock (s_lock)
            {
                var file = StandInServer.DataFile(FileName);
                s_state = File.Exists(file) ? JsonSerializer.Deserialize<State>(File.ReadAllText(file)) ?? new State() : new State();
            }
        }

        internal static void Reset()
        {
            lock (s_lock)
            {
                s_state = new State();
                File.Delete(StandInServer.DataFile(FileName));
            }
        }

        internal static Reply Handle(ReceivedRequest request, List<string> segments)
        {
            if (request.Method != "POST" || segments.Count != 1)
            {
                return Reply.Error(404, "not found");
            }
            var fields = request.Fields;
            int gameId;
            string key;
            if (!int.TryParse(Field(fields, "gameid"), NumberStyles.Integer, CultureInfo.InvariantCulture, out gameId) || (key = GameKey(gameId)) == null)
            {
                return Reply.Text("ERROR:gameid");
            }
            long timestamp;
            if (!long.TryParse(Field(fields, "timestamp"), NumberStyles.Integer, CultureInfo.InvariantCulture, out timestamp))
            {
                return Reply.Text("ERROR:timestamp");
            }
            lock (s_lock)
            {
                Reply reply;
                switch (segments[0])
                {
                    case "client.getdata.php":
                        if (Field(fields, "type") != "ip")
                        {
                            return Reply.Text("ERROR:type");
                        }
                        return Reply.Text("OK:" + request.RemoteAddress);
                    case "client.starts.php":
                        var udid = Field(fields, "deviceudid");
                        if (udid.Length == 0)
                        {
                            return Reply.Text("ERROR:deviceudid");
                        }
                        int starts;
                        s_state.Starts.TryGetValue(gameId + ":" + udid, out starts);
                        s_state.Starts[gameId + ":" + udid] = ++starts;
                        reply = Reply.Text("OK:" + starts);
                        break;
                    case "client.thirdreg.php":
                        var thirdAccount = Field(fields, "thirdaccount");
                        if (thirdAccount.Length == 0)
                        {
                            return Reply.Text("ERROR:thirdaccount");
                        }
                        var account = s_state.Accounts.FirstOrDefault(a => a.GameId == gameId && a.ThirdAccount == thirdAccount);
                        if (account == null)
                        {
                            var uid = 100001 + s_state.Accounts.Count;
                            account = new FeiDouAccount
                            {
                                GameId = gameId,
                                ThirdAccount = thirdAccount,
                                Uid = uid,
                                UserName = "fd" + uid,
                                Password = Md5(thirdAccount + ":" + uid + ":" + Guid.NewGuid().ToString("N")).Substring(0, 12),
                            };
                            s_state.Accounts.Add(account);
                        }
                        reply = Reply.Text("OK:" + account.Uid + ":" + account.UserName + ":" + account.Password);
                        break;
                    case "local.login.php":
                        var username = Field(fields, "username");
                        var password = Field(fields, "password");
                        var user = s_state.Accounts.FirstOrDefault(a => a.GameId == gameId && a.UserName == username);
                        if (user == null)
                        {
                            return Reply.Text("ERROR:username");
                        }
                        if (user.Password != password)
                        {
                            return Reply.Text("ERROR:password");
                        }
                        var expected = Md5(Field(fields, "timestamp") + username + Field(fields, "ip") + gameId + Field(fields, "serverid")
                            + password + Field(fields, "logintype") + key);
                        if (!string.Equals(expected, Field(fields, "sign"), StringComparison.OrdinalIgnoreCase))
                        {
                            return Reply.Text("ERROR:sign");
                        }
                        user.Logins++;
                        reply = Reply.Text("OK:" + user.Uid + ":" + user.UserName + ":" + Field(fields, "serverid") + ":" + timestamp + ":" + user.Logins);
                        break;
                    default:
                        return Reply.Error(404, "not found");
                }
                File.WriteAllText(StandInServer.DataFile(FileName), JsonSerializer.Serialize(s_state));
                return reply;
            }
        }

        private static string GameKey(int gameId)
        {
            JsonElement key;
            return HttpBodies.Settings("feidou").GetProperty("games").TryGetProperty(gameId.ToString(CultureInfo.InvariantCulture), out key) ? key.GetString() : null;
        }

        private static string Field(IReadOnlyDictionary<string, string> fields, string name)
        {
            string value;
            return fields.TryGetValue(name, out value) ? value : "";
        }

        internal static string Md5(string text)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }
    }
}
