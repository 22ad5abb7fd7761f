// Stand-in for the game's server: invites — applications users send to guilds and invitations
// guilds send to users, their answers, and the invites entries of the guild's history.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GuildServer
{
    public partial class World
    {
        // Args: guild id, message. An application of the user to a guild.
        private JToken guild_createInvite(string userId, JArray args)
        {
            JObject guild = Guild(Arg(args, 0));
            string refusal = guild == null ? "unknown_guild" : InviteRefusal(guild, userId);
            if (refusal == null && Items("invites").Count(i => (string)i["user_id"] == userId && !(bool)i["created_by_guild"]) >= (int)Constant("max_guild_invites"))
            {
                refusal = "too_many_invites";
            }

            return refusal == null ? CreateInvite(guild, userId, Arg(args, 1) ?? string.Empty, false) : InviteResult(refusal, null, false);
        }

        // The applicant takes back an application.
        private JToken guild_removeInvite(string userId, JArray args) => EndInvite(null, Invite(Arg(args, 0), false, userId, null), null, userId);

        // Args: guild id, invite id. An officer declines an application.
        private JToken guild_declineInvite(string userId, JArray args) =>
            EndInvite(Refusal(userId, Arg(args, 0), Officer), Invite(Arg(args, 1), false, null, Arg(args, 0)), "declined", userId);

        // The invited user declines a guild's invitation.
        private JToken guild_declineInviteSentByGuild(string userId, JArray args) =>
            EndInvite(null, Invite(Arg(args, 0), true, userId, null), "declined_by_applicant", userId);

        // An officer takes back an invitation the guild sent.
        private JToken guild_removeInviteSentByGuild(string userId, JArray args) =>
            EndInvite(Refusal(userId, null, Officer), Invite(Arg(args, 0), true, null, (string)MemberOf(userId)?["guild_id"]), null, userId);

        // Args: guild id, invite id. An officer accepts an application: the applicant joins.
        private JToken guild_acceptInvite(string userId, JArray args)
        {
            JObject invite = Invite(Arg(args, 1), false, null, Arg(args, 0));
            string refusal = Refusal(userId, Arg(args, 0), Officer) ?? (invite == null ? "unknown_invite" : null);
            return refusal != null ? InviteResult(refusal, Arg(args, 1), false) : Join(invite, "accepted", userId);
        }

        // The invited user accepts a guild's invitation and joins.
        private JToken guild_acceptInviteSentByGuild(string userId, JArray args)
        {
            JObject invite = Invite(Arg(args, 0), true, userId, null);
            return invite == null ? InviteResult("unknown_invite", Arg(args, 0), true) : Join(invite, "accepted_by_applicant", userId);
        }

        // An officer invites the user with the given support id.
        private JToken guild_createInviteFromGuild(string userId, JArray args)
        {
            JObject guild = GuildOf(userId);
            JObject user = Items("users").FirstOrDefault(u => string.Equals((string)u["support_id"], Arg(args, 0), StringComparison.OrdinalIgnoreCase));
            string refusal = Refusal(userId, null, Officer) ?? (user == null ? "unknown_user" : InviteRefusal(guild, (string)user["_id"]));
            if (refusal != null)
            {
                return InviteResult(refusal, null, true);
            }

            Log(guild, "guild", "invite_admin", UserName(userId), new JObject { { "user", user["username"] } });
            return CreateInvite(guild, (string)user["_id"], string.Empty, true);
        }

        // Arg: with the guilds' info. The user's invites.
        private JToken guild_getInvitesForApplicant(string userId, JArray args) => ApplicantInvites(userId, null, (bool)args[0]);

        // Arg: with the users' data. The invites of the officer's guild.
        private JToken guild_getInvitesForGuild(string userId, JArray args) => GuildInvites(userId, null, (bool)args[0]);

        private JToken guild_getDataForApplicantInvites(string userId, JArray args) => ApplicantInvites(userId, args[0].Values<string>().ToList(), true);

        private JToken guild_getDataForGuildInvites(string userId, JArray args) => GuildInvites(userId, args[0].Values<string>().ToList(), true);

        // The invite with the id, sent by the guild or by the user as asked, of the user and guild named.
        private JObject Invite(string inviteId, bool byGuild, string userId, string guildId)
        {
            JObject i = Find("invites", inviteId);
            bool match = i != null && (bool)i["created_by_guild"] == byGuild && (userId == null || (string)i["user_id"] == userId);
            return match && (guildId == null || (string)i["guild_id"] == guildId) ? i : null;
        }

        // Why the user can have no new invite with the guild, or null.
        private string InviteRefusal(JObject guild, string userId)
        {
            JObject existing = Items("invites").FirstOrDefault(i => (string)i["user_id"] == userId && (string)i["guild_id"] == (string)guild["_id"]);
            return MemberOf(userId) != null ? "already_in_guild"
                : existing != null ? ((bool)existing["created_by_guild"] ? "already_invited" : "already_applied")
                : IsFull(guild) ? "guild_full" : null;
        }

        private bool IsFull(JObject guild) => Members((string)guild["_id"]).Count() >= (int)guild["max_members"];

        private JObject CreateInvite(JObject guild, string userId, string message, bool byGuild)
        {
            var invite = new JObject
            {
                { "_id", NewId("i") },
                { "guild_id", guild["_id"] },
                { "user_id", userId },
                { "message", message },
                { "created_by_guild", byGuild },
                { "created", Now() }
            };
            List("invites").Add(invite);
            Touch(guild, "last_invite_update");
            return InviteResult("success", (string)invite["_id"], byGuild);
        }

        // Ends an invite without a join, unless refused; logType names its history entry, if any.
        private string EndInvite(string refusal, JObject invite, string logType, string byUserId)
        {
            if (refusal != null || invite == null)
            {
                return refusal ?? "unknown_invite";
            }

            RemoveInvite(invite);
            if (logType != null)
            {
                Log(Guild((string)invite["guild_id"]), "invites", logType, UserName(byUserId), new JObject { { "user", UserName((string)invite["user_id"]) } });
            }

            return "success";
        }

        private void RemoveInvite(JObject invite)
        {
            invite.Remove();
            JObject guild = Guild((string)invite["guild_id"]);
            if (guild != null)
            {
                Touch(guild, "last_invite_update");
            }
        }

        // The invite's user joins its guild; logType names the history entry, written as the user who
        // answered the invite.
        private JObject Join(JObject invite, string logType, string answeredBy)
        {
            JObject guild = Guild((string)invite["guild_id"]);
            string applicant = (string)invite["user_id"];
            bool byGuild = (bool)invite["created_by_guild"];
            if (MemberOf(applicant) != null)
            {
                RemoveInvite(invite);
                return InviteResult("already_in_guild", (string)invite["_id"], byGuild);
            }

            if (IsFull(guild))
            {
                return InviteResult("guild_full", (string)invite["_id"], byGuild);
            }

            AddMember(guild, applicant, Member);
            Log(guild, "invites", logType, UserName(answeredBy), new JObject { { "user", UserName(applicant) } });
            Notify(guild, MemberJoined, applicant);
            return InviteResult("success", (string)invite["_id"], byGuild);
        }

        private static JObject InviteResult(string result, string inviteId, bool byGuild) =>
            new JObject { { "result", result }, { "id", inviteId }, { "from_guild", byGuild } };

        private static JObject InviteData(JObject i) => new JObject
        {
            { "_id", i["_id"] }, { "guild_id", i["guild_id"] }, { "user_id", i["user_id"] }, { "message", i["message"] }, { "created_by_guild", i["created_by_guild"] }
        };

        // The user's invites (those of the ids, if given), with their guilds' info when asked for.
        private JArray ApplicantInvites(string userId, List<string> ids, bool withGuild)
        {
            return new JArray(Items("invites").Where(i => (string)i["user_id"] == userId && (ids == null || ids.Contains((string)i["_id"]))).Select(i => new JObject
            {
                { "data", InviteData(i) },
                { "guild", withGuild ? FullGuildInfo(Guild((string)i["guild_id"])) : null }
            }));
        }

        // The invites of the officer's guild (those of the ids, if given), with the users' data when asked for.
        private JArray GuildInvites(string userId, List<string> ids, bool withApplicant)
        {
            string guildId = (string)RequireMember(userId, null, Officer)["guild_id"];
            return new JArray(Items("invites").Where(i => (string)i["guild_id"] == guildId && (ids == null || ids.Contains((string)i["_id"]))).Select(i =>
            {
                JObject user = User((string)i["user_id"]);
                JObject applicant = withApplicant ? new JObject { { "user_name", user["username"] }, { "avatar_id", user["avatar_id"] }, { "level", user["level"] } } : null;
                return new JObject { { "data", InviteData(i) }, { "applicant", applicant } };
            }));
        }
    }
}
