/*
 * Holds one guild event record deserialized from JSON, mapping snake_case keys such as "_id" and
 * "start_date" onto Mongo ids and epoch times for the event's schedule and template.
 */
using Newtonsoft.Json;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Mongo;

namespace GalsaNia.Quatatia.Modules.Guild.Events
{
    public class VOGuildEvent
    {
        [JsonProperty("_id")]
        public MongoId Id { get; set; }

        [JsonProperty("start_date")]
        public EpochTime StartDate { get; set; }

        [JsonProperty("end_date")]
        public EpochTime EndDate { get; set; }

        [JsonProperty("remove_date")]
        public EpochTime RemoveDate { get; set; }

        [JsonProperty("event_template_id")]
        public MongoId EventTemplateId { get; set; }
    }
}
