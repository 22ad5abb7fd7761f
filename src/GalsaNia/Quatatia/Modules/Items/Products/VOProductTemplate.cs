using GalsaNia.Quatatia.Services;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Items.Products
{
    /// <summary>
    /// A product the game offers, as the server sends it.
    /// </summary>
    public class VOProductTemplate
    {
        [JsonProperty("_id")]
        public string Id { get; set; }

        /// <summary>
        /// The product's name; its text key is the product id.
        /// </summary>
        public string Translation
        {
            get { return Loca.Get(Id); }
        }
    }
}
