/*
 * One guild contest reward record, tying contest, template and user ids to a product, the rank it
 * was earned for, its creation time and whether it was redeemed.
 */
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Modules.Triggers.Actions;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Guild.Backend
{
    public class VOGuildContestReward
    {
        [JsonProperty("_id")]
        public MongoId Id { get; set; }

        [JsonProperty("contest_id")]
        public MongoId ContestId { get; set; }

        [JsonProperty("template_id")]
        public MongoId TemplateId { get; set; }

        [JsonProperty("user_id")]
        public MongoId UserId { get; set; }

        [JsonProperty("product_id")]
        public string ProductId { get; set; }

        [JsonProperty("redeemed")]
        public bool Redeemed { get; set; }

        [JsonProperty("rank")]
        public int Rank { get; set; }

        [JsonProperty("created")]
        public EpochTime Created { get; set; }

        /// <summary>
        /// IAction is an interface, so Newtonsoft.Json needs a converter or type information to
        /// pick the concrete action class.
        /// </summary>
        [JsonProperty("reward")]
        public IAction RewardAction { get; set; }
    }
}
