/*
 * Describes one guild as read by Newtonsoft.Json, mapping snake_case keys onto properties. Next to
 * the fields it shares with GuildSuggestionResult, it adds the contest count, description and
 * leader name.
 */
using Newtonsoft.Json;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Mongo;

namespace GalsaNia.Quatatia.Modules.Guild.Backend
{
    public class GuildInfoResult
    {
        [JsonProperty("_id")]
        public MongoId Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Both counts are plain ints, and nothing here checks CurrentMembers against MaxMembers.
        /// </summary>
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

        [JsonProperty("participated_contests")]
        public int ParticipatedContests { get; set; }

        [JsonProperty("desc")]
        public string Description { get; set; }

        [JsonProperty("lead_name")]
        public string LeadName { get; set; }
    }
}
