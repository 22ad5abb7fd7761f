/*
 * A contest template keyed by Mongo id, holding reward brackets; each bracket grants guild XP and
 * a parts percentage to ranks between MinRank and MaxRank.
 */
using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Mongo;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Guild.Backend
{
    public class VOGuildContestTemplate
    {
        [JsonProperty("_id")]
        public MongoId Id { get; set; }

        [JsonProperty("rewards")]
        public List<GuildContestRewardInfo> RewardInfos { get; set; }
    }

    public class GuildContestRewardInfo
    {
        [JsonProperty("min_rank")]
        public int MinRank { get; set; }

        [JsonProperty("max_rank")]
        public int MaxRank { get; set; }

        [JsonProperty("xp")]
        public int GuildXp { get; set; }

        /// <summary>
        /// The percentage is kept as a whole int.
        /// </summary>
        [JsonProperty("parts_percent")]
        public int PartsPercent { get; set; }
    }
}
