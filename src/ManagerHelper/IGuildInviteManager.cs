using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Guild.Invites;

namespace GalsaNia.Quatatia.Modules.Guild.ManagerHelper
{
    /// <summary>
    /// Applications and invitations, from the user's side and from the guild's. Replies arrive
    /// as messages and popups.
    /// </summary>
    public interface IGuildInviteManager
    {
        List<VOApplicantGuildInvite> ApplicantInvites { get; }

        List<VOGuildInvite> GuildInvites { get; }

        /// <summary>
        /// True while the user is in no guild and has fewer open applications than allowed.
        /// </summary>
        bool NewInviteAllowed { get; }

        /// <summary>
        /// True from news of new invites until the guild's invites are fetched again.
        /// </summary>
        bool NewInvitesAvailable { get; }

        void ShowGuildInviteWindow();

        void GetGuildSuggestions(string guildName, string languageCode);

        void GetGuildInfo(string guildId);

        void CreateInvite(string guildId, string message);

        void RemoveInvite(string inviteId);

        void DeclineInvite(string inviteId);

        void AcceptInvite(string inviteId);

        void GetAllInvitesForApplicant();

        void GetAllInvitesForGuild(bool refresh = false);

        void CreateInviteFromGuild(string supportId);

        void DeclineInviteSentByGuild(string inviteId);

        void RemoveInviteSentByGuild(string inviteId);

        void AcceptInviteSentByGuild(string inviteId);

        void VisitApplicantZoo(string userId, string username);

        void ReturnToOwnZoo();

        VOGuildInvite GetInviteForCurrentVisit();
    }
}
