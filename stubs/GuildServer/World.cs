// Stand-in for the game's server: the in-memory world and the dispatch of calls. Each remote
// method is a method named service_method of this class, in the file of its area.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace GuildServer
{
    public partial class World
    {
        private const int Member = 0, Officer = 1, CoLead = 2, Lead = 3;

        private readonly JObject _state;
        private int _nextId;

        /// <summary>
        /// Every field of the seed named X_in (seconds from now) becomes X, an epoch time in
        /// seconds, so that the seed's contests and events are running whenever the server starts.
        /// </summary>
        public World(JObject seed)
        {
            _state = seed;
            ResolveRelativeTimes(_state, Now());
        }

        /// <summary>
        /// The world's data as it is now, for the tests to set up or look into.
        /// </summary>
        public JObject State
        {
            get { return _state; }
        }

        public JToken Call(string userId, string service, string method, JArray args)
        {
            MethodInfo handler = GetType().GetMethod(service + "_" + method, BindingFlags.Instance | BindingFlags.NonPublic);
            if (handler == null)
            {
                throw new ServerError("unknown_method", service + "." + method);
            }

            if (User(userId) == null)
            {
                throw new ServerError("unknown_user", userId);
            }

            SettleEndedContests();
            try
            {
                return (JToken)handler.Invoke(this, new object[] { userId, args });
            }
            catch (TargetInvocationException e) when (e.InnerException is ServerError)
            {
                throw e.InnerException;
            }
        }

        private static void ResolveRelativeTimes(JToken token, long now)
        {
            foreach (JToken child in token.Children().ToList())
            {
                var property = child as JProperty;
                if (property != null && property.Name.EndsWith("_in"))
                {
                    string name = property.Name.Substring(0, property.Name.Length - 3);
                    property.Replace(new JProperty(name, property.Value.Type == JTokenType.Null ? null : (JToken)(now + (long)property.Value)));
                }
                else
                {
                    ResolveRelativeTimes(child, now);
                }
            }
        }

        private static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        private string NewId(string prefix) => prefix + "_new" + (++_nextId);

        private JArray List(string name) => (JArray)(_state[name] ?? (_state[name] = new JArray()));

        private IEnumerable<JObject> Items(string list) => List(list).Cast<JObject>();

        private JObject Find(string list, string id) => Items(list).FirstOrDefault(o => (string)o["_id"] == id);

        private double Constant(string key) => (double)_state["constants"][key];

        private static string Arg(JArray args, int index) => args.Count > index && args[index].Type != JTokenType.Null ? args[index].ToString() : null;

        private JObject User(string userId) => Find("users", userId);

        private string UserName(string userId) => (string)User(userId)["username"];

        private JObject Guild(string guildId) => Find("guilds", guildId);

        private IEnumerable<JObject> Members(string guildId) => Items("members").Where(m => (string)m["guild_id"] == guildId);

        // The user's member entry, or null while the user is in no guild.
        private JObject MemberOf(string userId) => Items("members").FirstOrDefault(m => (string)m["user_id"] == userId);

        private JObject GuildOf(string userId) => MemberOf(userId) == null ? null : Guild((string)MemberOf(userId)["guild_id"]);

        /// <summary>
        /// The reason a user may not act in the guild (any guild for a null id): "no_member" or
        /// "no_permission" below minRole; null when the user may.
        /// </summary>
        private string Refusal(string userId, string guildId, int minRole)
        {
            JObject member = MemberOf(userId);
            if (member == null || (guildId != null && (string)member["guild_id"] != guildId))
            {
                return "no_member";
            }

            return (int)member["role"] < minRole ? "no_permission" : null;
        }

        // The user's member entry; a refusal is thrown as an error whose code is the reason.
        private JObject RequireMember(string userId, string guildId = null, int minRole = Member)
        {
            string refusal = Refusal(userId, guildId, minRole);
            if (refusal != null)
            {
                throw new ServerError(refusal, "the user may not do this in this guild");
            }

            return MemberOf(userId);
        }

        private JObject MemberJson(JObject member)
        {
            JObject user = User((string)member["user_id"]);
            return new JObject
            {
                { "_id", member["_id"] },
                { "guild_id", member["guild_id"] },
                { "user_id", member["user_id"] },
                { "user_name", user["username"] },
                { "role", member["role"] },
                { "avatar_id", user["avatar_id"] },
                { "level", member["level"] ?? 1 }
            };
        }

        /// <summary>
        /// Moves news timestamps of the guild, always forward, so that every change is newer than
        /// the last one the members have seen.
        /// </summary>
        private void Touch(JObject guild, params string[] keys)
        {
            JObject news = (JObject)(guild["news"] ?? (guild["news"] = new JObject()));
            foreach (string key in keys)
            {
                news[key] = Math.Max(Now(), (long)(news[key] ?? 0) + 1);
            }
        }

        // Writes a notification onto the guild's board, naming the member concerned (for a post, its
        // writer).
        private void Notify(JObject guild, int type, string userId, JObject extra = null)
        {
            var parameters = new JObject { { "user_name", UserName(userId) } };
            parameters.Merge(extra);
            List("notifications").Add(new JObject
            {
                { "_id", NewId("n") },
                { "guild_id", guild["_id"] },
                { "type", type },
                { "created", Now() },
                { "pinned", false },
                { "params", parameters }
            });
            Touch(guild, "last_notifications_update");
        }

        // Writes an entry of the guild's history; data holds the values its text is made from.
        private void Log(JObject guild, string category, string type, string userName, JObject data)
        {
            List("logs").Add(new JObject
            {
                { "guild_id", guild["_id"] },
                { "category", category },
                { "type", type },
                { "time", Now() },
                { "user_name", userName },
                { "data", data }
            });
        }

        // Each guild_xp_per_level xp is one level; each level gained goes into the history.
        private void AddGuildXp(JObject guild, int xp)
        {
            guild["xp"] = (int)(guild["xp"] ?? 0) + xp;
            int level = 1 + (int)guild["xp"] / (int)Constant("guild_xp_per_level");
            while ((int)guild["current_level"] < level)
            {
                guild["current_level"] = (int)guild["current_level"] + 1;
                Log(guild, "guild", "level_up", null, new JObject { { "level", guild["current_level"].ToString() } });
            }
        }

        private static void AddStatistic(JObject user, string field, int amount)
        {
            JObject statistics = (JObject)(user["statistics"] ?? (user["statistics"] = new JObject()));
            statistics[field] = (int)(statistics[field] ?? 0) + amount;
        }
    }
}
