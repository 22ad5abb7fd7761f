using GalsaNia.Quatatia.Helper;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Park.Buildings
{
    /// <summary>
    /// A building of the park.
    /// </summary>
    public class VOBuilding
    {
        /// <summary>
        /// When construction ends; null for a building that is not being built.
        /// </summary>
        [JsonProperty("completion_time")]
        public EpochTime CompletionTime { get; set; }
    }
}
