/*
 * Summary of a guild as read from JSON. It uses the same seven keys and property types as the
 * first seven of GuildInfoResult, but has no contest count, description or leader name.
 */
using Newtonsoft.Json;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Mongo;

namespace GalsaNia.Quatatia.Modules.Guild.Backend
{
    public class GuildSuggestionResult
    {
        [JsonProperty("_id")]
        public MongoId Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("max_members")]
        public int MaxMembers { get; set; }

        [JsonProperty("current_members")]
        public int CurrentMembers { get; set; }

        [JsonProperty("language_code")]
        public string LanguageCode { get; set; }

        [JsonProperty("created")]
        public EpochTime CreatedTime { get; set; }

        [JsonProperty("current_level")]
        public int CurrentLevel { get; set; }
    }
}
