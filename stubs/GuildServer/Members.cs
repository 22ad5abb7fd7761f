// Stand-in for the game's server: a guild's members — the list, role changes, removal and leaving.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GuildServer
{
    public partial class World
    {
        private const int MemberJoined = 2, MemberLeft = 3, MemberRemoved = 4, LeadChanged = 5;

        private JToken guild_getGuildMemberData(string userId, JArray args)
        {
            RequireMember(userId, Arg(args, 0));
            return new JArray(Members(Arg(args, 0)).Select(MemberJson));
        }

        // Args: member id, new role. Officers and above may change the roles below their own; only the
        // lead may hand over the lead, and then becomes co-lead.
        private JToken guild_changeMemberRole(string userId, JArray args)
        {
            JObject caller = RequireMember(userId, null, Officer);
            JObject target = GuildMember(caller, Arg(args, 0));
            int role = (int)args[1];
            int callerRole = (int)caller["role"];
            if (role < Member || role > Lead)
            {
                throw new ServerError("invalid_role", "no such role");
            }

            JObject guild = Guild((string)caller["guild_id"]);
            if (role == Lead)
            {
                if (callerRole != Lead || target == caller)
                {
                    throw new ServerError("no_permission", "only the lead hands over the lead");
                }

                caller["role"] = CoLead;
                target["role"] = Lead;
                Notify(guild, LeadChanged, (string)target["user_id"]);
            }
            else
            {
                if (callerRole <= (int)target["role"] || role > callerRole)
                {
                    throw new ServerError("no_permission", "the role is not below the caller's");
                }

                target["role"] = role;
                Touch(guild, "last_notifications_update");
            }

            return new JObject { { "member_id", target["_id"] }, { "role", role } };
        }

        // Removes a member; the user's own entry means leaving. Others may be removed by officers and
        // above whose role is higher. Answers the removed member's id.
        private JToken guild_deleteMember(string userId, JArray args)
        {
            JObject caller = RequireMember(userId);
            JObject target = GuildMember(caller, Arg(args, 0));
            if (target != caller && ((int)caller["role"] < Officer || (int)caller["role"] <= (int)target["role"]))
            {
                throw new ServerError("no_permission", "the member's role is not below the caller's");
            }

            RemoveMember(target, userId);
            return target["_id"];
        }

        private JObject GuildMember(JObject caller, string memberId)
        {
            JObject member = Find("members", memberId);
            if (member == null || (string)member["guild_id"] != (string)caller["guild_id"])
            {
                throw new ServerError("unknown_member", "no such member in this guild");
            }

            return member;
        }

        // Makes the user a member of the guild; the user's other invites end.
        private JObject AddMember(JObject guild, string userId, int role)
        {
            var member = new JObject
            {
                { "_id", NewId("m") },
                { "guild_id", guild["_id"] },
                { "user_id", userId },
                { "role", role },
                { "level", 1 }
            };
            List("members").Add(member);
            foreach (JObject invite in Items("invites").Where(i => (string)i["user_id"] == userId).ToList())
            {
                RemoveInvite(invite);
            }

            return member;
        }

        // The guild's last member leaving removes the guild; the lead leaving hands the lead to the
        // highest remaining role. The member's contest points stay in the guild's total.
        private void RemoveMember(JObject member, string byUserId)
        {
            JObject guild = Guild((string)member["guild_id"]);
            string userId = (string)member["user_id"];
            member.Remove();
            foreach (JObject entry in Items("contest_entries").Where(e => (string)e["guild_id"] == (string)guild["_id"]))
            {
                entry["former"] = (int)(entry["former"] ?? 0) + (int)(entry["score"][userId] ?? 0);
                ((JObject)entry["score"]).Remove(userId);
            }

            JObject heir = Members((string)guild["_id"]).OrderByDescending(m => (int)m["role"]).FirstOrDefault();
            if (heir == null)
            {
                guild.Remove();
                foreach (JObject invite in Items("invites").Where(i => (string)i["guild_id"] == (string)guild["_id"]).ToList())
                {
                    invite.Remove();
                }

                return;
            }

            Log(guild, "guild", "member_deleted", UserName(byUserId), new JObject { { "user", UserName(userId) } });
            Notify(guild, byUserId == userId ? MemberLeft : MemberRemoved, userId);
            if ((int)member["role"] == Lead)
            {
                heir["role"] = Lead;
                Notify(guild, LeadChanged, (string)heir["user_id"]);
            }
        }
    }
}
