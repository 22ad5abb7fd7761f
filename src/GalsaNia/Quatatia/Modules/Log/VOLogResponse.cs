/*
 * One page of log entries as the server sends it, under "logs".
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Log
{
    public class VOLogResponse : ILogResponse<VOLogEntry>
    {
        [JsonProperty("logs")]
        public List<VOLogEntry> Logs { get; set; }
    }
}
