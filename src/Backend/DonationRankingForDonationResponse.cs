using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Guild.Donations;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Guild.Backend
{
    /// <summary>
    /// What each member gave to one donation. DonationId lets listeners drop rankings of other
    /// donations.
    /// </summary>
    public class DonationRankingForDonationResponse
    {
        [JsonProperty("donation_id")]
        public string DonationId { get; set; }

        [JsonProperty("entries")]
        public List<GuildDonationRankingEntry> Entries { get; set; }
    }
}
