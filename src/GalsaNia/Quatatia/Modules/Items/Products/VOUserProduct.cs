using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Items.Products
{
    /// <summary>
    /// A warehouse entry as the server sends it. The product manager sets ProductTemplate from
    /// ProductId.
    /// </summary>
    public class VOUserProduct : IUserProduct
    {
        [JsonProperty("_id")]
        public string Id { get; set; }

        [JsonProperty("product_id")]
        public string ProductId { get; set; }

        [JsonProperty("count")]
        public int Count { get; set; }

        [JsonProperty("buy_count")]
        public int BuyCount { get; set; }

        [JsonIgnore]
        public VOProductTemplate ProductTemplate { get; set; }
    }
}
