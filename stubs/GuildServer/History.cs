// Stand-in for the game's server: the guild's history (guild and invites entries) and its donation
// log, both paged: newest first, older than a time in milliseconds, filtered by the keys sent.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GuildServer
{
    public partial class World
    {
        // Args: guild id, filters, timestamp (ms, -1 for now), count. A filter names a sub type with
        // its category ("guild_created", "invites_accepted") or alone.
        private JToken guild_getGuildHistory(string userId, JArray args)
        {
            RequireMember(userId, Arg(args, 0));
            var page = Page(Items("logs").Where(l => (string)l["guild_id"] == Arg(args, 0)), args, l => (string)l["category"] + "_" + (string)l["type"]);
            return new JObject
            {
                {
                    "logs", new JArray(page.Select(l => new JObject
                    {
                        { "category", l["category"] },
                        { "type", l["type"] },
                        { "time", l["time"] },
                        { "user_name", l["user_name"] },
                        { "data", l["data"] }
                    }))
                }
            };
        }

        // Args as getGuildHistory; the filters are donated, started and redeemed.
        private JToken guild_getGuildDonationHistory(string userId, JArray args)
        {
            RequireMember(userId, Arg(args, 0));
            var page = Page(DonationLogs(Arg(args, 0)), args, l => (string)l["type"]);
            return new JObject
            {
                {
                    "logs", new JArray(page.Select(l => new JObject
                    {
                        { "type", l["type"] },
                        { "time", l["time"] },
                        { "params", l["params"] },
                        { "donation_id", l["donation_id"] },
                        { "donation_template_id", l["donation_template_id"] }
                    }))
                }
            };
        }

        // The entries whose type or key is among the filters (all for no filter list), older than the
        // timestamp, newest (and of one time, last written) first, at most count.
        private static IEnumerable<JObject> Page(IEnumerable<JObject> entries, JArray args, System.Func<JObject, string> key)
        {
            HashSet<string> filters = args.Count > 1 && args[1].Type == JTokenType.Array ? new HashSet<string>(args[1].Values<string>()) : null;
            long before = args.Count > 2 ? (long)args[2] : -1;
            int count = args.Count > 3 ? (int)args[3] : 20;
            return entries
                .Where(e => filters == null || filters.Contains((string)e["type"]) || filters.Contains(key(e)))
                .Where(e => before < 0 || (long)e["time"] * 1000 < before)
                .Reverse()
                .OrderByDescending(e => (long)e["time"])
                .Take(count)
                .ToList();
        }
    }
}
