// Stand-in for the game's server: guilds themselves — the user's guild, its news, its description,
// search and info for other users, its event, and the creation of a new one.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GuildServer
{
    public partial class World
    {
        private static readonly string[] NewsKeys =
        {
            "last_invite_update", "last_notifications_update", "last_pinned_notifications_update", "last_donations_update", "last_contest_update"
        };

        // Null while the user is in no guild.
        private JToken guild_getGuild(string userId, JArray args)
        {
            JObject guild = GuildOf(userId);
            return guild == null ? null : new JObject
            {
                { "_id", guild["_id"] },
                { "name", guild["name"] },
                { "desc", guild["desc"] },
                { "language_code", guild["language_code"] },
                { "current_level", guild["current_level"] },
                { "max_members", guild["max_members"] },
                { "members", new JArray(Members((string)guild["_id"]).Select(MemberJson)) },
                { "unlocked_stickers", guild["unlocked_stickers"] ?? new JArray() },
                { "active_event", ActiveEvent(guild) }
            };
        }

        // Asked on every park simulation tick: null while the user is in no guild, else when each part
        // of the guild last changed.
        private JToken guild_getGuildNews(string userId, JArray args)
        {
            JObject guild = GuildOf(userId);
            if (guild == null)
            {
                return null;
            }

            JObject news = (JObject)(guild["news"] ?? (guild["news"] = new JObject()));
            var reply = new JObject();
            foreach (string key in NewsKeys)
            {
                reply[key] = news[key] ?? (news[key] = Now() - 1);
            }

            return reply;
        }

        private JToken guild_setDescriptionAndLanguage(string userId, JArray args)
        {
            string refusal = Refusal(userId, null, Officer);
            if (refusal == null)
            {
                GuildOf(userId)["desc"] = Arg(args, 0) ?? string.Empty;
                GuildOf(userId)["language_code"] = Arg(args, 1) ?? GuildOf(userId)["language_code"];
            }

            return refusal ?? "success";
        }

        // Guilds whose name holds the text (any guild for an empty text) in the language asked for (any
        // language for an empty code), the user's own guild left out.
        private JToken guild_getGuildSuggestions(string userId, JArray args)
        {
            string name = Arg(args, 0) ?? string.Empty;
            string language = Arg(args, 1);
            JObject own = GuildOf(userId);
            return new JArray(Items("guilds")
                .Where(g => g != own && ((string)g["name"]).IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
                .Where(g => string.IsNullOrEmpty(language) || (string)g["language_code"] == language)
                .Take((int)Constant("max_guild_suggestions"))
                .Select(GuildInfo));
        }

        private JToken guild_getGuildInfo(string userId, JArray args)
        {
            JObject guild = Guild(Arg(args, 0));
            if (guild == null)
            {
                throw new ServerError("unknown_guild", "no such guild");
            }

            return FullGuildInfo(guild);
        }

        private JToken guild_getCurrentGuildEvent(string userId, JArray args) => GuildOf(userId) == null ? null : ActiveEvent(GuildOf(userId));

        // A guild as others see it; null for a guild that no longer exists.
        private JObject FullGuildInfo(JObject guild)
        {
            if (guild == null)
            {
                return null;
            }

            JObject info = GuildInfo(guild);
            info["participated_contests"] = Items("contest_entries").Count(e => (string)e["guild_id"] == (string)guild["_id"]);
            info["desc"] = guild["desc"];
            JObject lead = Members((string)guild["_id"]).FirstOrDefault(m => (int)m["role"] == Lead);
            info["lead_name"] = lead == null ? null : UserName((string)lead["user_id"]);
            return info;
        }

        private JObject GuildInfo(JObject guild)
        {
            return new JObject
            {
                { "_id", guild["_id"] },
                { "name", guild["name"] },
                { "max_members", guild["max_members"] },
                { "current_members", Members((string)guild["_id"]).Count() },
                { "language_code", guild["language_code"] },
                { "created", guild["created"] },
                { "current_level", guild["current_level"] }
            };
        }

        // The guild's event until its remove date has passed.
        private static JToken ActiveEvent(JObject guild)
        {
            JToken active = guild["active_event"];
            return active == null || active.Type == JTokenType.Null || (long)active["remove_date"] <= Now() ? null : active;
        }

        // The payment command: the user pays the buy option of the currency chosen and leads the new
        // guild; the user's open applications end.
        private JObject Command_createGuild(string userId, JObject data)
        {
            string name = ((string)data["guild_name"] ?? string.Empty).Trim();
            JObject price = (JObject)_state["buy_options"]["create_guild_price_" + CurrencyName(data["currency"])];
            string refusal = name.Length == 0 ? "name_empty"
                : Items("guilds").Any(g => string.Equals((string)g["name"], name, StringComparison.OrdinalIgnoreCase)) ? "name_taken"
                : MemberOf(userId) != null ? "already_in_guild"
                : price == null ? "unknown_price"
                : !Charge(User(userId), CurrencyName(price["currency"]), (long)price["amount"]) ? "not_enough_currency" : null;
            if (refusal != null)
            {
                return Failure(refusal);
            }

            var guild = new JObject
            {
                { "_id", NewId("g") },
                { "name", name },
                { "desc", string.Empty },
                { "language_code", data["language_code"] },
                { "current_level", 1 },
                { "xp", 0 },
                { "max_members", (int)Constant("guild_initial_max_members") },
                { "unlocked_stickers", new JArray() },
                { "active_event", null },
                { "created", Now() }
            };
            List("guilds").Add(guild);
            JObject member = AddMember(guild, userId, Lead);
            Log(guild, "guild", "created", UserName(userId), new JObject { { "guild", name } });
            return new JObject
            {
                { "guild_id", guild["_id"] },
                { "member_id", member["_id"] },
                { "guild_name", name },
                { "language_code", guild["language_code"] }
            };
        }
    }
}
