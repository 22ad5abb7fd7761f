using System.Collections.Generic;
using System.Linq;
using GalsaNia.Quatatia.Modules.Guild.Events;
using GalsaNia.Quatatia.Modules.Mongo;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Guild
{
    /// <summary>
    /// A guild as the server sends it. The fields it shares with GuildInfoResult use the same JSON
    /// names. A guild built locally on creation starts at level 1 with no sticker packs.
    /// </summary>
    public class VOGuild : IGuild
    {
        [JsonProperty("_id")]
        public MongoId Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("desc")]
        public string Description { get; set; }

        [JsonProperty("language_code")]
        public string LanguageCode { get; set; }

        [JsonProperty("current_level")]
        public int CurrentLevel { get; set; } = 1;

        [JsonProperty("max_members")]
        public int MaxMembers { get; set; }

        [JsonProperty("members")]
        public List<VOGuildMember> GuildMembers { get; set; }

        [JsonProperty("unlocked_stickers")]
        public IEnumerable<string> UnlockedStickers { get; set; } = new List<string>();

        /// <summary>
        /// Null while the guild takes part in no event.
        /// </summary>
        [JsonProperty("active_event")]
        public VOGuildEvent ActiveEvent { get; set; }

        public IEnumerable<IGuildMember> Members
        {
            get { return GuildMembers.Cast<IGuildMember>(); }
        }
    }
}
