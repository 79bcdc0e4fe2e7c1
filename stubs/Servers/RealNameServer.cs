// Stands in for the real-name check service (route /realname/): GET local.faceid.php?timestamp&userid&gameid
// &name&idcard&sign answers "ok:1" when the check passes, else "error:<code>": 4 unknown game id, 6 sign not
// md5(timestamp+idcard+gameid+userid+key) with the game's key (servers.json "realname"), 3 timestamp more
// than maxAgeSeconds away from now, 5 user id not a positive number, 1 name not 2-15 Chinese characters,
// 2 ID number not a valid 18-character resident ID (birth date, check digit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Stubs.Servers
{
    internal static class RealNameServer
    {
        private static readonly Regex NameRegex = new Regex(@"^[\u4e00-\u9fa5·]{2,15}$");
        private static readonly Regex IdRegex = new Regex(@"^\d{17}[\dX]$");
        private static readonly int[] Weights = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
        private const string CheckDigits = "10X98765432";

        internal static Reply Handle(ReceivedRequest request, List<string> segments)
        {
            if (request.Method != "GET" || segments.Count != 1 || segments[0] != "local.faceid.php")
            {
                return Reply.Error(404, "not found");
            }
            var settings = HttpBodies.Settings("realname");
            var timestamp = Field(request, "timestamp");
            var userId = Field(request, "userid");
            var gameId = Field(request, "gameid");
            var name = Field(request, "name");
            var idCard = Field(request, "idcard").ToUpperInvariant();
            JsonElement key;
            if (!settings.GetProperty("games").TryGetProperty(gameId, out key))
            {
                return Reply.Text("error:4");
            }
            if (!string.Equals(FeiDouServer.Md5(timestamp + Field(request, "idcard") + gameId + userId + key.GetString()), Field(request, "sign"), StringComparison.OrdinalIgnoreCase))
            {
                return Reply.Text("error:6");
            }
            long seconds;
            if (!long.TryParse(timestamp, NumberStyles.Integer, CultureInfo.InvariantCulture, out seconds)
                || Math.Abs(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - seconds) > settings.GetProperty("maxAgeSeconds").GetInt64())
            {
                return Reply.Text("error:3");
            }
            long user;
            if (!long.TryParse(userId, NumberStyles.Integer, CultureInfo.InvariantCulture, out user) || user <= 0)
            {
                return Reply.Text("error:5");
            }
            if (!NameRegex.IsMatch(name))
            {
                return Reply.Text("error:1");
            }
            if (!IsValidId(idCard))
            {
                return Reply.Text("error:2");
            }
            return Reply.Text("ok:1");
        }

        private static bool IsValidId(string id)
        {
            if (!IdRegex.IsMatch(id))
            {
                return false;
            }
            DateTime birth;
            if (!DateTime.TryParseExact(id.Substring(6, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out birth)
                || birth > DateTime.Today || birth.Year < 1900)
            {
                return false;
            }
            var sum = 0;
            for (int i = 0; i < 17; i++)
            {
                sum += (id[i] - '0') * Weights[i];
            }
            return CheckDigits[sum % 11] == id[17];
        }

        private static string Field(ReceivedRequest request, string name)
        {
            string value;
            return request.Fields.TryGetValue(name, out value) ? value : "";
        }
    }
}
