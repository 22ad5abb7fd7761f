using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Mongo;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Events
{
    /// <summary>
    /// An event template as the server sends it. The dates are written by whoever runs the event,
    /// such as the guild event manager for the guild's active event.
    /// </summary>
    public class VOEventTemplate : IEventTemplate
    {
        [JsonProperty("_id")]
        public MongoId Id { get; set; }

        [JsonProperty("start_date")]
        public EpochTime StartDate { get; set; }

        [JsonProperty("end_date")]
        public EpochTime EndDate { get; set; }

        [JsonProperty("remove_date")]
        public EpochTime RemoveDate { get; set; }
    }
}
