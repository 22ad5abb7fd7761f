using GalsaNia.Quatatia.Modules.Mongo;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Park
{
    /// <summary>
    /// Another user's park as the server sends it.
    /// </summary>
    public class VOPark
    {
        [JsonProperty("user_id")]
        public MongoId UserId { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }
    }
}
