using GalsaNia.Quatatia.Modules.Mongo;

namespace GalsaNia.Quatatia.Modules.Guild
{
    /// <summary>
    /// A user's membership in a guild. Id names the membership, UserId the user.
    /// </summary>
    public interface IGuildMember
    {
        MongoId Id { get; }

        MongoId GuildId { get; }

        MongoId UserId { get; }

        string Username { get; }

        GuildMemberRole Role { get; }

        string AvatarId { get; }

        int Level { get; }
    }
}
