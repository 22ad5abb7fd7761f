using GalsaNia.Quatatia.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalsaNia.Quatatia.Modules.Guild
{
    /// <summary>
    /// An entry of a guild's log as the server sends it.
    /// </summary>
    public class VOGuildLogEntry
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("time")]
        public EpochTime Time { get; set; }

        [JsonProperty("params")]
        public JObject Params { get; set; }
    }
}
