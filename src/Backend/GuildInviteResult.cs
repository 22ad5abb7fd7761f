/*
 * Reply about a guild invite or application. Result and Id bind by property name, and SentByGuild
 * reads the "from_guild" key.
 */
using GalsaNia.Quatatia.Modules.Mongo;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Guild.Backend
{
    public class GuildInviteResult
    {
        public string Result { get; set; }
        public MongoId Id { get; set; }

        [JsonProperty("from_guild")]
        public bool SentByGuild { get; set; }
    }
}
