using Newtonsoft.Json;

namespace GalsaNia.Core.WebServices
{
    /// <summary>
    /// One remote call as it goes to the server: the service, its method and the arguments in
    /// order.
    /// </summary>
    public class WebMessage
    {
        [JsonProperty("service")]
        public string Service { get; set; }

        [JsonProperty("method")]
        public string Method { get; set; }

        [JsonProperty("args")]
        public object[] Args { get; set; }
    }
}
