using GalsaNia.Quatatia.Modules.Mongo;

namespace GalsaNia.Quatatia.Modules.Guild.ManagerHelper
{
    /// <summary>
    /// The guild's members: their list, roles and removal, and visits to their parks.
    /// </summary>
    public interface IGuildMemberManager
    {
        /// <summary>
        /// Null while no member's park is being visited.
        /// </summary>
        string CurrentlyVisitedUsername { get; }

        void RefreshMemberList();

        void ChangeMemberRole(IGuildMember member, GuildMemberRole role);

        void DeleteMember(MongoId memberId);

        IGuildMember GetMemberByUserId(string userId);

        void VisitGuildMember(string userId, string username);

        void ReturnToOwnZoo();
    }
}
