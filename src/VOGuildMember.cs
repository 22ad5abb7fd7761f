/*
 * Maps a guild member record from the server's JSON onto IGuildMember, pairing each property with
 * the key Newtonsoft.Json reads it from.
 */
using GalsaNia.Quatatia.Modules.Mongo;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Guild
{
    /// <summary>
    /// A guild member as the server sends it.
    /// </summary>
    public class VOGuildMember : IGuildMember
    {
        [JsonProperty("_id")]
        public MongoId Id { get; set; }

        [JsonProperty("guild_id")]
        public MongoId GuildId { get; set; }

        [JsonProperty("user_id")]
        public MongoId UserId { get; set; }

        [JsonProperty("user_name")]
        public string Username { get; set; }

        [JsonProperty("role")]
        public GuildMemberRole Role { get; set; }

        [JsonProperty("avatar_id")]
        public string AvatarId { get; set; }

        /// <summary>
        /// Stays 0 when the key is missing, unlike VOGuild.CurrentLevel, which starts at 1.
        /// </summary>
        [JsonProperty("level")]
        public int Level { get; set; }
    }
}
