using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Payment;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.User
{
    /// <summary>
    /// The user's own data as the server sends it.
    /// </summary>
    public class VOUser
    {
        [JsonProperty("id")]
        public MongoId Id { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("username_validated")]
        public bool UsernameValidated { get; set; }

        [JsonProperty("balances")]
        public Dictionary<Currency, uint> Balances { get; set; }

        [JsonProperty("statistics")]
        public Dictionary<string, int> Statistics { get; set; }

        /// <summary>
        /// Zero for a statistic the user has never counted.
        /// </summary>
        public int GetStatistic(string field)
        {
            int value;
            return Statistics != null && Statistics.TryGetValue(field, out value) ? value : 0;
        }
    }
}
