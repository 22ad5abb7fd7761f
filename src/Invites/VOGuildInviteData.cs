using GalsaNia.Quatatia.Modules.Mongo;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Guild.Invites
{
    /// <summary>
    /// An invite between a guild and a user: an application when the user wrote it, an invitation
    /// when the guild did.
    /// </summary>
    public class VOGuildInviteData
    {
        [JsonProperty("_id")]
        public MongoId Id { get; set; }

        [JsonProperty("guild_id")]
        public MongoId GuildId { get; set; }

        [JsonProperty("user_id")]
        public MongoId UserId { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("created_by_guild")]
        public bool CreatedByGuild { get; set; }
    }
}
