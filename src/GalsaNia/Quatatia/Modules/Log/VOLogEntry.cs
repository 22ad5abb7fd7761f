using System.Collections.Generic;
using GalsaNia.Quatatia.Helper;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Log
{
    /// <summary>
    /// A log entry as the server sends it: its category and sub type, the user it names and
    /// the data its text is made from.
    /// </summary>
    public class VOLogEntry
    {
        [JsonProperty("category")]
        public string Category { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("time")]
        public EpochTime Time { get; set; }

        [JsonProperty("user_name")]
        public string Username { get; set; }

        [JsonProperty("data")]
        public Dictionary<string, string> Data { get; set; }
    }
}
