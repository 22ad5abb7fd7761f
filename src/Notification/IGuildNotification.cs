using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Mongo;
using Newtonsoft.Json.Linq;

namespace GalsaNia.Quatatia.Modules.Guild.Notification
{
    /// <summary>
    /// A post on the guild's message board, written by a member or by the system.
    /// </summary>
    public interface IGuildNotification
    {
        MongoId Id { get; }

        GuildNotificationType Type { get; }

        EpochTime TimeCreated { get; }

        bool Pinned { get; }

        /// <summary>
        /// The fields of the post's type, such as user_id and user_name.
        /// </summary>
        JToken Params { get; }

        string GetAvatar();

        string GetMessage();

        string GetUserName();
    }
}
