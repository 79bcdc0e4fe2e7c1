// Stands in for the red-packet server (route /redpacket/). GET .../{version}.json (or .../test/{version}.json)
// answers the client config whose remoteUrl points back at this server. The API is POSTed JSON under the
// config's address (the endpoint is the end of the path, whatever base the client was given), one player
// per app package (gamePackage header) and device (deviceudid header):
// login (the player, made on first sight: id, waiting packet, balance), look/ad/v2 (a packet is made to
// wait, at most packetsPerDay a day), cash/v2 (the waiting packet is opened: an amount is drawn and added to
// the balance), cash/trigger/v2 (a cash-out: refused with its TIP when a field is missing, the phone is not
// 11 digits, the amount is under getCashLimit or above the balance; else recorded and taken off the
// balance), cash/record/v2 (the last cash-out, empty when there is none). Settings: servers.json "redpacket".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Stubs.Servers
{
    public sealed class RedPacketCashOut
    {
        public string Uuid { get; set; }
        public int CashNum { get; set; }
        public long CreateTime { get; set; }
        public string AliPayAccount { get; set; }
        public string PhoneNumber { get; set; }
        public string RealName { get; set; }
    }

    public sealed class RedPacketPlayer
    {
        public string Package { get; set; }
        public string Udid { get; set; }
        public int Id { get; set; }
        public decimal SumCash { get; set; }
        public bool HasRedPacket { get; set; }
        public int MaxPassedID { get; set; }
        public string PacketDay { get; set; }
        public int PacketsToday { get; set; }
        public List<decimal> Opened { get; set; } = new List<decimal>();
        public List<RedPacketCashOut> CashOuts { get; set; } = new List<RedPacketCashOut>();

        internal RedPacketPlayer Copy()
        {
            var copy = (RedPacketPlayer)MemberwiseClone();
            copy.Opened = new List<decimal>(Opened);
            copy.CashOuts = new List<RedPacketCashOut>(CashOuts);
            return copy;
        }
    }

    public static class RedPacketServer
    {
        private const string FileName = "redpacket.json";
        private static readonly string[] Endpoints = { "login", "look/ad/v2", "cash/v2", "cash/trigger/v2", "cash/record/v2" };
        private static readonly Regex VersionRegex = new Regex(@"^\d+(\.\d+)*$");
        private static readonly Regex PhoneRegex = new Regex(@"^\d{11}$");
        private static readonly object s_lock = new object();
        private static readonly Random s_random = new Random();
        private static List<RedPacketPlayer> s_players = new List<RedPacketPlayer>();

        public static IReadOnlyList<RedPacketPlayer> Players
        {
            get
            {
                lock (s_lock)
                {
                    return s_players.Select(p => p.Copy()).ToArray();
                }
            }
        }

        internal static void Load()
        {
            lock (s_lock)
            {
                var file = StandInServer.DataFile(FileName);
                s_players = File.Exists(file)
                    ? JsonSerializer.Deserialize<List<RedPacketPlayer>>(File.ReadAllText(file)) ?? new List<RedPacketPlayer>()
                    : new List<RedPacketPlayer>();
            }
        }

        internal static void Reset()
        {
            lock (s_lock)
            {
                s_players = new List<RedPacketPlayer>();
                File.Delete(StandInServer.DataFile(FileName));
            }
        }

        private static void Save()
        {
            File.WriteAllText(StandInServer.DataFile(FileName), JsonSerializer.Serialize(s_players));
        }

        internal static Reply Handle(ReceivedRequest request, List<string> segments)
        {
            var settings = HttpBodies.Settings("redpacket");
            if (segments.Count > 0 && segments[segments.Count - 1].EndsWith(".json", StringComparison.Ordinal))
            {
                var version = segments[segments.Count - 1];
                version = version.Substring(0, version.Length - ".json".Length);
                if (request.Method != "GET" || !VersionRegex.IsMatch(version))
                {
                    return Reply.Error(404, "not found");
                }
                return Reply.Json(new Dictionary<string, object>
                {
                    { "remoteUrl", new[] { "http://127.0.0.1:" + StandInServer.Port + "/redpacket" } },
                    { "getCashLimit", settings.GetProperty("getCashLimit").GetInt32() },
                });
            }

            var path = string.Join("/", segments);
            path = Endpoints.FirstOrDefault(e => path == e || path.EndsWith("/" + e, StringComparison.Ordinal));
            if (path == null)
            {
                return Reply.Error(404, "not found");
            }
            if (request.Method != "POST")
            {
                return Reply.Error(405, "method not allowed");
            }
            string package, udid;
            request.Headers.TryGetValue("gamePackage", out package);
            request.Headers.TryGetValue("deviceudid", out udid);
            if (string.IsNullOrEmpty(package) || string.IsNullOrEmpty(udid))
            {
                return Reply.Error(400, "gamePackage and deviceudid headers required");
            }
            JsonElement body;
            try
            {
                using (var doc = JsonDocument.Parse(request.Body))
                {
                    body = doc.RootElement.Clone();
                }
            }
            catch (JsonException e)
            {
                return Reply.Error(400, "body is not JSON: " + e.Message);
            }

            lock (s_lock)
            {
                var player = s_players.FirstOrDefault(p => p.Package == package && p.Udid == udid);
                if (player == null)
                {
                    player = new RedPacketPlayer
                    {
                        Package = package,
                        Udid = udid,
                        Id = settings.GetProperty("firstId").GetInt32() + s_players.Count,
                    };
                    s_players.Add(player);
                }
                var today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                if (player.PacketDay != today)
                {
                    player.PacketDay = today;
                    player.PacketsToday = 0;
                }
                Reply reply;
                switch (path)
                {
                    case "login":
                        reply = Reply.Json(new Dictionary<string, object>
                        {
                            { "id", player.Id },
                            { "hasRedPacket", player.HasRedPacket },
                            { "sumCash", player.SumCash },
                            { "maxPassedID", player.MaxPassedID },
                            { "surplusTurntableNum", settings.GetProperty("turntablePerDay").GetInt32() },
                        });
                        break;
                    case "look/ad/v2":
                        var passed = Number(body, "currentPassedID");
                        if (passed > player.MaxPassedID)
                        {
                            player.MaxPassedID = (int)passed;
                        }
                        if (!player.HasRedPacket && player.PacketsToday < settings.GetProperty("packetsPerDay").GetInt32())
                        {
                            player.HasRedPacket = true;
                            player.PacketsToday++;
                        }
                        reply = Reply.Json(new Dictionary<string, object> { { "hasRedPacket", player.HasRedPacket } });
                        break;
                    case "cash/v2":
                        decimal redMoney = 0;
                        if (player.HasRedPacket)
                        {
                            var min = settings.GetProperty("packetMin").GetDecimal();
                            var max = settings.GetProperty("packetMax").GetDecimal();
                            redMoney = Math.Round(min + (max - min) * (decimal)s_random.NextDouble(), 2);
                            player.HasRedPacket = false;
                            player.SumCash += redMoney;
                            player.Opened.Add(redMoney);
                        }
                        reply = Reply.Json(new Dictionary<string, object>
                        {
                            { "redMoney", redMoney },
                            { "sumCash", player.SumCash },
                            { "hasRedPacket", player.HasRedPacket },
                            { "isIndulge", false },
                        });
                        break;
                    case "cash/trigger/v2":
                        reply = CashOut(player, body, settings);
                        break;
                    case "cash/record/v2":
                        var last = player.CashOuts.LastOrDefault();
                        reply = last == null
                            ? Reply.Text("")
                            : Reply.Json(new Dictionary<string, object>
                            {
                                { "uuid", last.Uuid },
                                { "cashNum", last.CashNum },
                                { "createTime", last.CreateTime.ToString(CultureInfo.InvariantCulture) },
                            });
                        break;
                    default:
                        return Reply.Error(404, "not found");
                }
                Save();
                return reply;
            }
        }

        private static Reply CashOut(RedPacketPlayer player, JsonElement body, JsonElement settings)
        {
            var cashNum = Number(body, "cashNum");
            var account = Text(body, "aliPayAccount");
            var phone = Text(body, "phoneNumber");
            var name = Text(body, "realName");
            var limit = settings.GetProperty("getCashLimit").GetInt32();
            string tip = null;
            if (account.Length == 0 || phone.Length == 0 || name.Length == 0)
            {
                tip = "请填写完整的提现信息";
            }
            else if (!PhoneRegex.IsMatch(phone))
            {
                tip = "手机号码格式不正确";
            }
            else if (cashNum < limit)
            {
                tip = string.Format("满{0}元才可以提现", limit);
            }
            else if (cashNum > player.SumCash)
            {
                tip = string.Format("余额不足{0}元，无法提现", cashNum);
            }
            var answer = new Dictionary<string, object>();
            if (tip == null)
            {
                var cashOut = new RedPacketCashOut
                {
                    Uuid = Guid.NewGuid().ToString("N"),
                    CashNum = (int)cashNum,
                    CreateTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                    AliPayAccount = account,
                    PhoneNumber = phone,
                    RealName = name,
                };
                player.CashOuts.Add(cashOut);
                player.SumCash -= cashNum;
                answer["isCash"] = true;
                answer["uuid"] = cashOut.Uuid;
                answer["TIP"] = "提现申请已提交";
            }
            else
            {
                answer["isCash"] = false;
                answer["uuid"] = "";
                answer["TIP"] = tip;
            }
            answer["surplusCash"] = player.SumCash;
            return Reply.Json(answer);
        }

        private static decimal Number(JsonElement body, string name)
        {
            JsonElement value;
            return body.ValueKind == JsonValueKind.Object && body.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.Number
                ? value.GetDecimal()
                : 0;
        }

        private static string Text(JsonElement body, string name)
        {
            JsonElement value;
            return body.ValueKind == JsonValueKind.Object && body.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.String
                ? value.GetString().Trim()
                : "";
        }
    }
}
