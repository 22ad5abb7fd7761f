/*
 * One guild's entry in a contest ranking, giving its id, name, score and rank as read from
 * snake_case JSON keys.
 */
using GalsaNia.Quatatia.Modules.Mongo;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Guild.Backend
{
    public class VOGuildScore
    {
        [JsonProperty("guild_id")]
        public MongoId GuildId { get; set; }

        [JsonProperty("guild_name")]
        public string Guildname { get; set; }

        [JsonProperty("score")]
        public int Score { get; set; }

        [JsonProperty("rank")]
        public int Rank { get; set; }
    }
}
