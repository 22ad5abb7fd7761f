/*
 * A contest's guild ranking list with the time it is valid until, read by Newtonsoft.Json under
 * the snake_case keys given.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using GalsaNia.Quatatia.Helper;

namespace GalsaNia.Quatatia.Modules.Guild.Backend
{
    public class GuildScoreResponse
    {
        [JsonProperty("contest_id")]
        public string ContestId { get; set; }

        [JsonProperty("valid_until")]
        public EpochTime ValidUntil { get; set; }

        [JsonProperty("rankings")]
        public List<VOGuildScore> Rankings { get; set; }
    }
}
