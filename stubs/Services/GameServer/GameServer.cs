// Stand-in for the game's cloud functions (the *.example hosts): a plain game server answering from the Firebase database stand-in's data, in the same process.
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Database;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
    internal static class GameServer
    {
        const int FightsPerDay = 3;
        static readonly string[] Tiers = { "bronze", "silver", "gold", "platinum", "diamond", "chanllenger" };

        static LocalDatabase Db => LocalDatabase.Current;
        static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        static long Today => Now / 86400;
        static string Season => DateTime.UtcNow.ToString("yyyyMM");

        /// <summary>Answers a request as the server would: (body, null) or (null, error); any host but *.example has no network.</summary>
        public static (string text, string error) Request(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || !uri.Host.EndsWith(".example"))
                return (null, "Cannot resolve destination host");
            var query = uri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p.Length > 1 ? p[1] : ""));
            query.TryGetValue("uid", out var uid);
            try
            {
                var text = Call(uri.AbsolutePath.Trim('/'), uid, query);
                return text == null ? (null, "400 Bad Request") : (text, null);
            }
            catch (Exception e)
            {
                return (null, "500 Internal Server Error: " + e.Message);
            }
        }

        static string Call(string function, string uid, Dictionary<string, string> query)
        {
            var pvp = $"users/{uid}/pvp";
            switch (function)
            {
                case "getTime": return Now.ToString();
                case "getBossInfo":
                    var fights = (Db.Get($"users/{uid}/bossFight") as JObject)?.Properties().Count(p => (long?)p.Value["time"] / 86400 == Today) ?? 0;
                    var monday = (Today + 3) / 7 * 7 - 3; // 1970-01-01 was a Thursday
                    return JsonConvert.SerializeObject(new { fight_remain = Math.Max(0, FightsPerDay - fights), current_time = Now, next_reset_day = (Today + 1) * 86400, next_reset_week = (monday + 7) * 86400 });
                case "updateRewardStatus": return Claim($"users/{uid}/bossRewards");
                case "updateRewardStatusInPvP": return Claim($"{pvp}/lastSeason");
                case "getInfoInPvP":
                    CloseOldSeasons();
                    var nextSeason = new DateTimeOffset(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1, 0, 0, 0, TimeSpan.Zero).AddMonths(1).ToUnixTimeSeconds();
                    return JsonConvert.SerializeObject(new { season_id = Season, current_time = Now, next_reset = (Today + 1) * 86400, next_season = nextSeason });
                case "joinUserToPvP": return Join(uid);
                case "findOpponentInPvP":
                    var me = Db.Get(pvp);
                    var rivals = (Db.Get($"pvp/{Season}/{me?["tier"]}") as JObject)?.Properties().SelectMany(t => ((JObject)t.Value).Properties()).Where(p => p.Name != uid);
                    return rivals?.OrderBy(p => Math.Abs((long?)p.Value["point"] - (long?)me["point"] ?? 0)).FirstOrDefault()?.Name;
                case "getFightRemainInPvP": return Fights(uid).ToString();
                case "startMatchInPvP":
                    var left = Fights(uid);
                    if (left <= 0) return null;
                    Db.Write(($"{pvp}/fightRemain", left - 1));
                    return (left - 1).ToString();
                case "banUser":
                    Db.Write(($"users/{uid}/profile/isBanned", true));
                    return "ok";
                case "updateMedalInPvP":
                    var medal = (long?)Db.Get($"{pvp}/medal") ?? 0;
                    var number = long.Parse(query["number"]);
                    if (number < 0 || medal < number) return null;
                    Db.Write(($"{pvp}/medal", medal - number));
                    return "ok";
                default: return null;
            }
        }

        static string Claim(string path)
        {
            if ((long?)Db.Get(path + "/status") != 1) return null;
            Db.Write((path + "/status", 0));
            return "ok";
        }

        /// <summary>Fights left today: a new day gives FightsPerDay again.</summary>
        static long Fights(string uid)
        {
            var pvp = Db.Get($"users/{uid}/pvp");
            if (pvp == null) return 0;
            if ((long?)pvp["timeOfDay"] != Today) Db.Write(($"users/{uid}/pvp/fightRemain", FightsPerDay), ($"users/{uid}/pvp/timeOfDay", Today));
            return (long)Db.Get($"users/{uid}/pvp/fightRemain");
        }

        static string Join(string uid)
        {
            var old = Db.Get($"users/{uid}/pvp") as JObject ?? new JObject();
            var profile = Db.Get($"users/{uid}/profile") as JObject ?? new JObject();
            var tier = Array.IndexOf(Tiers, (string)old["tier"]);
            tier = Math.Clamp(tier + ((int?)old["lastSeason"]?["seasonResult"] ?? 0), 0, Tiers.Length - 1);
            var node = new JObject
            {
                ["season"] = Season, ["tier"] = Tiers[tier], ["table"] = "1", ["point"] = 0, ["win"] = 0, ["lose"] = 0, ["countWin"] = 0, ["bestWin"] = 0,
                ["fightRemain"] = FightsPerDay, ["timeOfDay"] = Today, ["update"] = Now, ["name"] = profile["name"] ?? "", ["avatarId"] = profile["avatarId"] ?? 0
            };
            var board = $"pvp/{Season}/{Tiers[tier]}/1";
            Db.Write(node.Properties().Select(p => ($"users/{uid}/pvp/{p.Name}", p.Value)).Append(($"{board}/{uid}", new JObject
            {
                ["point"] = 0, ["playerName"] = node["name"], ["avatarId"] = node["avatarId"], ["rank"] = ((Db.Get(board) as JObject)?.Count ?? 0) + 1
            })).ToArray());
            Db.Write(($"users/{uid}/pvp/rank", Db.Get($"{board}/{uid}/rank")));
            return "ok";
        }

        /// <summary>Ends the players' past seasons: their standing goes to lastSeason with its reward to claim (status 1); the top 3 of a table move up a tier.</summary>
        static void CloseOldSeasons()
        {
            foreach (var user in (Db.Get("users") as JObject)?.Properties().ToList() ?? new List<JProperty>())
            {
                var pvp = user.Value["pvp"];
                var season = (string)pvp?["season"];
                if (string.IsNullOrEmpty(season) || season == Season || (string)pvp["lastSeason"]?["season"] == season) continue;
                var rank = (long?)pvp["rank"] ?? 100;
                Db.Write(($"users/{user.Name}/pvp/lastSeason", new JObject
                {
                    ["season"] = season, ["tier"] = pvp["tier"], ["rank"] = rank, ["point"] = pvp["point"] ?? 0, ["status"] = 1, ["seasonResult"] = rank <= 3 ? 1 : 0
                }));
            }
        }
    }
}
