// Stand-in for the game's server: guild contests — taking part, donating cards for points, the
// rankings across guilds, and the rewards handed out by rank once a contest has ended.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GuildServer
{
    public partial class World
    {
        private const int ContestJoined = 8;

        // The contests that have not ended and that the user's guild does not take part in.
        private JToken guild_getAllActiveContests(string userId, JArray args)
        {
            string guildId = (string)MemberOf(userId)?["guild_id"];
            return new JArray(Items("contests").Where(c => !Ended(c) && Entry(c, guildId) == null).Select(c => ContestJson(c, null)));
        }

        // The contests the guild takes part in that have not ended, with its members' points.
        private JToken guild_getCurrentContests(string userId, JArray args)
        {
            RequireMember(userId, Arg(args, 0));
            return new JArray(CurrentContests(Arg(args, 0)).Select(c => ContestJson(c, Entry(c, Arg(args, 0)))));
        }

        // The lead enters the guild into a contest, while it takes part in no other.
        private JToken guild_participateInContest(string userId, JArray args)
        {
            JObject contest = Find("contests", Arg(args, 0));
            JObject guild = GuildOf(userId);
            string refusal = Refusal(userId, null, Lead) ?? (contest == null ? "unknown_contest" : Ended(contest) ? "contest_ended"
                : CurrentContests((string)guild["_id"]).Any() ? "contest_running" : null);
            if (refusal != null)
            {
                return refusal;
            }

            List("contest_entries").Add(new JObject { { "contest_id", contest["_id"] }, { "guild_id", guild["_id"] }, { "score", new JObject() }, { "former", 0 } });
            Notify(guild, ContestJoined, userId, new JObject { { "contest_id", contest["_id"] } });
            Touch(guild, "last_contest_update");
            return "success";
        }

        // Args: contest id, first rank, count.
        private JToken guild_getGlobalRankingForContest(string userId, JArray args) => RankingPage(Arg(args, 0), (int)args[1], (int)args[2]);

        // Args: contest id, count. The page of that size that holds the user's guild.
        private JToken guild_getRankingPageForUsersGuild(string userId, JArray args)
        {
            JObject guild = GuildOf(userId);
            int count = Math.Max(1, (int)args[1]);
            int rank = 1 + Ranked(Arg(args, 0)).FindIndex(s => guild != null && (string)s["guild_id"] == (string)guild["_id"]);
            return RankingPage(Arg(args, 0), rank < 1 ? 1 : (rank - 1) / count * count + 1, count);
        }

        // The user's rewards not handed out yet; each is handed out (its currency granted) as it is
        // sent, so it comes only once.
        private JToken guild_getPendingContestRewards(string userId, JArray args)
        {
            var pending = Items("contest_rewards").Where(r => (string)r["user_id"] == userId && !(bool)r["redeemed"]).ToList();
            var reply = new JArray(pending);
            foreach (JObject reward in pending)
            {
                reward["redeemed"] = true;
                if ((string)reward["reward"]["type"] == "add_currency")
                {
                    Charge(User(userId), CurrencyName(reward["reward"]["currency"]), -(long)reward["reward"]["amount"]);
                }
            }

            return reply;
        }

        // The payment command: contest_id and products (warehouse entry id: amount). Each card of the
        // contest's product is one point for the member and the guild; the cards given leave their
        // entries, and their number leaves the buy count of the product's first entry.
        private JObject Command_donateToContest(string userId, JObject data)
        {
            JObject member = RequireMember(userId);
            JObject contest = Find("contests", (string)data["contest_id"]);
            JObject entry = contest == null ? null : Entry(contest, (string)member["guild_id"]);
            var products = ((JObject)data["products"] ?? new JObject()).Properties().ToList();
            var warehouse = (JArray)User(userId)["warehouse"];
            var cards = products.Select(p => warehouse.FirstOrDefault(w => (string)w["_id"] == p.Name)).ToList();
            string refusal = contest == null ? "unknown_contest"
                : Ended(contest) ? "contest_ended"
                : entry == null ? "not_participating"
                : products.Count == 0 || products.Any(p => (int)p.Value <= 0) ? "no_cards"
                : cards.Any(c => c == null || (string)c["product_id"] != (string)contest["product_id"]) ? "wrong_product"
                : products.Where((p, i) => (int)cards[i]["count"] < (int)p.Value).Any() ? "not_enough_cards" : null;
            if (refusal != null)
            {
                return Failure(refusal);
            }

            int total = 0;
            JToken first = warehouse.First(w => (string)w["product_id"] == (string)contest["product_id"]);
            for (int i = 0; i < products.Count; i++)
            {
                int amount = (int)products[i].Value;
                cards[i]["count"] = (int)cards[i]["count"] - amount;
                first["buy_count"] = Math.Max((int)(first["buy_count"] ?? 0) - amount, 0);
                total += amount;
            }

            entry["score"][userId] = (int)(entry["score"][userId] ?? 0) + total;
            AddStatistic(User(userId), "guild_contest_cards_donated", total);
            Touch(Guild((string)member["guild_id"]), "last_contest_update");
            return new JObject { { "contest_id", contest["_id"] }, { "score", entry["score"][userId] } };
        }

        private static bool Ended(JObject contest) => (long)contest["end_date"] <= Now();

        private JObject Entry(JObject contest, string guildId) =>
            Items("contest_entries").FirstOrDefault(e => (string)e["contest_id"] == (string)contest["_id"] && (string)e["guild_id"] == guildId);

        private IEnumerable<JObject> CurrentContests(string guildId) => Items("contests").Where(c => !Ended(c) && Entry(c, guildId) != null);

        private static JObject ContestJson(JObject contest, JObject entry)
        {
            var json = (JObject)contest.DeepClone();
            json.Remove("settled");
            json["score"] = entry == null ? new JObject() : entry["score"].DeepClone();
            return json;
        }

        // The guilds in the contest, best first: each with its points (also those of members who have
        // left) and its rank.
        private List<JObject> Ranked(string contestId)
        {
            return Items("contest_entries")
                .Where(e => (string)e["contest_id"] == contestId && Guild((string)e["guild_id"]) != null)
                .Select(e => new JObject
                {
                    { "guild_id", e["guild_id"] },
                    { "guild_name", Guild((string)e["guild_id"])["name"] },
                    { "score", ((JObject)e["score"]).Properties().Sum(p => (int)p.Value) + (int)(e["former"] ?? 0) }
                })
                .OrderByDescending(s => (int)s["score"])
                .ThenBy(s => (string)s["guild_name"])
                .Select((s, i) => { s["rank"] = i + 1; return s; })
                .ToList();
        }

        private JObject RankingPage(string contestId, int firstRank, int count)
        {
            return new JObject
            {
                { "contest_id", contestId },
                { "valid_until", Now() + (long)Constant("contest_ranking_valid_seconds") },
                { "rankings", new JArray(Ranked(contestId).Skip(Math.Max(firstRank, 1) - 1).Take(count)) }
            };
        }

        // Hands out the rewards of every contest that has ended since: each guild gets the xp of the
        // reward tier of its rank, each of its members a reward of the tier's part of the contest's
        // reward amount. A tier holds the ranks from its min_rank to its max_rank.
        private void SettleEndedContests()
        {
            foreach (JObject contest in Items("contests").Where(c => Ended(c) && !(bool)(c["settled"] ?? false)).ToList())
            {
                contest["settled"] = true;
                JToken template = _state["guild_templates"]["contest_templates"].First(t => (string)t["_id"] == (string)contest["template_id"]);
                foreach (JObject score in Ranked((string)contest["_id"]))
                {
                    int rank = (int)score["rank"];
                    JToken tier = template["rewards"].FirstOrDefault(t => (int)t["min_rank"] <= rank && rank <= (int)t["max_rank"]);
                    JObject guild = Guild((string)score["guild_id"]);
                    if (tier == null)
                    {
                        continue;
                    }

                    AddGuildXp(guild, (int)tier["xp"]);
                    foreach (JObject member in Members((string)guild["_id"]).ToList())
                    {
                        List("contest_rewards").Add(new JObject
                        {
                            { "_id", NewId("r") },
                            { "contest_id", contest["_id"] },
                            { "template_id", contest["template_id"] },
                            { "user_id", member["user_id"] },
                            { "product_id", contest["product_id"] },
                            { "redeemed", false },
                            { "rank", rank },
                            { "created", Now() },
                            { "reward", new JObject { { "type", "add_currency" }, { "currency", "premium" }, { "amount", (int)contest["reward_amount"] * (int)tier["parts_percent"] / 100 } } }
                        });
                    }

                    Touch(guild, "last_contest_update");
                }
            }
        }
    }
}
