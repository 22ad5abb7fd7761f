// Stand-in for the game's server: guild donations — starting one from a template, members paying
// into it, collecting it (its action applied to the guild), the rankings and the donation log.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GuildServer
{
    public partial class World
    {
        /// <summary>
        /// Notification types for Notify. They are above the members' post and sticker types, so
        /// guild_deleteNotification lets only officers and above delete these, never their author
        /// alone.
        /// </summary>
        private const int DonationStarted = 6, DonationRedeemed = 7;

        /// <summary>
        /// Every donation of the guild, running or collected, as stored.
        /// </summary>
        private JToken guild_refreshDonations(string userId, JArray args)
        {
            RequireMember(userId, Arg(args, 0));
            return new JArray(Donations(Arg(args, 0)));
        }

        // Args: template id, guild id. Officers and above, from the template's level; a template runs
        // once at a time, and once at all unless it is reusable.
        private JToken guild_startDonation(string userId, JArray args)
        {
            // The guild id is the second argument and the template id the first. Donations of this
            // template are gathered before the refusals are checked, so the lambda guards against
            // a null template itself.
            string guildId = Arg(args, 1);
            JToken template = DonationTemplate(Arg(args, 0));
            var earlier = Donations(guildId).Where(d => template != null && (string)d["template_id"] == (string)template["_id"]).ToList();
            // Refusals are checked in order: rank, unknown template, guild level, a donation of
            // this template still running (redeemed is null), then any earlier donation of a
            // template that is not reusable. A reusable template whose last donation was collected
            // passes.
            string refusal = Refusal(userId, guildId, Officer) ?? (template == null ? "unknown_template"
                : (int)Guild(guildId)["current_level"] < (int)template["min_level"] ? "level_too_low"
                : earlier.Any(d => d["redeemed"].Type == JTokenType.Null) ? "already_running"
                : earlier.Any() && !(bool)template["reusable"] ? "not_reusable" : null);
            if (refusal != null)
            {
                // A refusal comes back inside the same result object as success, with no donation
                // id, rather than as a bare string.
                return DonationResult(refusal, null);
            }

            // A null redeemed marks the donation as running. already_running, already_redeemed and
            // donation_full all read this field or donated.
            var donation = new JObject
            {
                { "_id", NewId("d") },
                { "guild_id", guildId },
                { "template_id", template["_id"] },
                { "donated", 0 },
                { "created", Now() },
                { "redeemed", null }
            };
            // The donation is stored before it is logged, and the log entry also marks the guild's
            // donation news as changed.
            List("donations").Add(donation);
            DonationLog(donation, "started", userId, null);
            Notify(Guild(guildId), DonationStarted, userId, new JObject { { "template_id", template["_id"] } });
            return DonationResult("success", (string)donation["_id"]);
        }

        // Args: donation id, guild id. Officers and above collect a donation that reached its price;
        // the template's action is applied to the guild.
        private JToken guild_redeemDonation(string userId, JArray args)
        {
            // The lookup is limited to the guild given, so an id from another guild gives
            // unknown_donation.
            JObject donation = Donations(Arg(args, 1)).FirstOrDefault(d => (string)d["_id"] == Arg(args, 0));
            string refusal = Refusal(userId, Arg(args, 1), Officer) ?? (donation == null ? "unknown_donation"
                : donation["redeemed"].Type != JTokenType.Null ? "already_redeemed"
                : (int)donation["donated"] < (int)DonationTemplate((string)donation["template_id"])["price"] ? "not_finished" : null);
            if (refusal != null)
            {
                return DonationResult(refusal, Arg(args, 0));
            }

            JObject guild = Guild(Arg(args, 1));
            // The action is applied before redeemed takes the collection time. An action type
            // ApplyAction does not know still marks the donation as collected.
            ApplyAction(guild, DonationTemplate((string)donation["template_id"])["action"]);
            donation["redeemed"] = Now();
            DonationLog(donation, "redeemed", userId, null);
            Notify(guild, DonationRedeemed, userId, new JObject { { "template_id", donation["template_id"] } });
            return DonationResult("success", (string)donation["_id"]);
        }

        // What each current member gave to all donations, per currency.
        private JToken guild_getGuildDonationRanking(string userId, JArray args)
        {
            RequireMember(userId, Arg(args, 0));
            // Log entries hold the member entry id of the giver, so gifts from members no longer
            // in the guild are left out here.
            var members = Members(Arg(args, 0)).Select(m => (string)m["_id"]).ToList();
            return Ranking(DonationLogs(Arg(args, 0)).Where(l => members.Contains((string)l["params"]["member_id"])));
        }

        // Args: guild id, donation id. What each member gave to one donation.
        private JToken guild_getGuildDonationRankingForDonation(string userId, JArray args)
        {
            // Unlike the guild-wide ranking, this one keeps gifts from members who have left.
            RequireMember(userId, Arg(args, 0));
            return new JObject
            {
                { "donation_id", Arg(args, 1) },
                { "entries", Ranking(DonationLogs(Arg(args, 0)).Where(l => (string)l["donation_id"] == Arg(args, 1))) }
            };
        }

        // The payment command: member_id and donation_id in the transfer data; the price is paid in the
        // template's currency into the donation.
        private JObject Command_donate(string userId, JObject data)
        {
            JObject member = RequireMember(userId);
            JObject donation = Donations((string)member["guild_id"]).FirstOrDefault(d => (string)d["_id"] == (string)data["donation_id"]);
            JToken template = donation == null ? null : DonationTemplate((string)donation["template_id"]);
            string currency = CurrencyName(data["price_currency"]);
            long amount = (long)data["price_amount"];
            // Checks run in order, and Charge comes last, so currency is taken only when every
            // other check passes. Rejecting amounts of zero or less first keeps Charge from being
            // called with a negative amount, which grants currency (as
            // guild_getPendingContestRewards uses it). Only the amount already donated is compared
            // with the price, so a payment can carry the total past it: 90 of 100 plus 50 gives
            // 140.
            string refusal = (string)member["_id"] != (string)data["member_id"] ? "no_member"
                : donation == null ? "unknown_donation"
                : donation["redeemed"].Type != JTokenType.Null ? "already_redeemed"
                : (int)donation["donated"] >= (int)template["price"] ? "donation_full"
                : currency != CurrencyName(template["currency"]) ? "wrong_currency"
                : amount <= 0 ? "invalid_amount"
                : !Charge(User(userId), currency, amount) ? "not_enough_currency" : null;
            if (refusal != null)
            {
                return Failure(refusal);
            }

            // The sum is a long, so donated is stored as a long from the first payment on.
            donation["donated"] = (int)donation["donated"] + amount;
            DonationLog(donation, "donated", userId, new JObject { { "amount", amount }, { "currency", currency } });
            return new JObject { { "donation_id", donation["_id"] }, { "donated", donation["donated"] } };
        }

        private IEnumerable<JObject> Donations(string guildId) => Items("donations").Where(d => (string)d["guild_id"] == guildId);

        private IEnumerable<JObject> DonationLogs(string guildId) => Items("donation_logs").Where(l => (string)l["guild_id"] == guildId);

        /// <summary>
        /// Null for an id that no template has; the callers check that before reading its fields.
        /// </summary>
        private JToken DonationTemplate(string id) => _state["guild_templates"]["donation_templates"].FirstOrDefault(t => (string)t["_id"] == id);

        private static JObject DonationResult(string result, string donationId) => new JObject { { "result", result }, { "donation_id", donationId } };

        private static JArray Ranking(IEnumerable<JObject> logs)
        {
            // Only donated entries count. They are grouped by member and currency, so a member who
            // gave 10 coins twice and 5 gems gets two rows: 20 coins and 5 gems. The name comes
            // from the group's last entry, so it is the name most recently logged.
            return new JArray(logs.Where(l => (string)l["type"] == "donated")
                .GroupBy(l => new { Member = (string)l["params"]["member_id"], Currency = (string)l["params"]["currency"] })
                .Select(g => new JObject
                {
                    { "member_id", g.Key.Member },
                    { "Name", g.Last()["params"]["member_username"] },
                    { "Currency", g.Key.Currency },
                    { "Amount", g.Sum(l => (int)l["params"]["amount"]) }
                }));
        }

        // Writes an entry of the donation log; the member is the user's current member entry.
        private void DonationLog(JObject donation, string type, string userId, JObject extra)
        {
            // The member id is the user's member entry at the time of logging; the guild-wide
            // ranking matches it against current members.
            var parameters = new JObject { { "member_username", UserName(userId) }, { "member_id", MemberOf(userId)["_id"] } };
            parameters.Merge(extra);

            List("donation_logs").Add(new JObject
            {
                { "guild_id", donation["guild_id"] },
                { "type", type },
                { "time", Now() },
                { "donation_id", donation["_id"] },
                { "donation_template_id", donation["template_id"] },
                { "params", parameters }
            });
            // Each entry marks last_donations_update, so starting, paying into and collecting a
            // donation all show up in guild_getGuildNews.
            Touch(Guild((string)donation["guild_id"]), "last_donations_update");
        }

        // A donation template's action: more member slots, a sticker pack, guild xp or a guild event of
        // an event template.
        private void ApplyAction(JObject guild, JToken action)
        {
            // The action's value is always a string; it is parsed as a number for max_members and
            // guild_xp.
            string value = (string)action["value"];
            switch ((string)action["type"])
            {
                case "max_members":
                    guild["max_members"] = (int)guild["max_members"] + int.Parse(value);
                    break;
                case "sticker_pack":
                    // A sticker pack is added only once, and unlocking it lets members send its
                    // stickers on the board.
                    if (!guild["unlocked_stickers"].Values<string>().Contains(value))
                    {
                        ((JArray)guild["unlocked_stickers"]).Add(value);
                    }

                    break;
                case "guild_xp":
                    AddGuildXp(guild, int.Parse(value));
                    break;
                case "guild_event":
                    // The new event replaces any active one. It ends after guild_event_duration
                    // and is shown by ActiveEvent until guild_event_remove_delay later.
                    long end = Now() + (long)Constant("guild_event_duration");
                    guild["active_event"] = new JObject
                    {
                        { "_id", NewId("ge") },
                        { "event_template_id", value },
                        { "start_date", Now() },
                        { "end_date", end },
                        { "remove_date", end + (long)Constant("guild_event_remove_delay") }
                    };
                    break;
            }
        }
    }
}
