/*
 * JSON models: a donation ranking row whose currency stays a string until GetCurrency parses it
 * case-insensitively, and the result of a donation call together with its donation id.
 */
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Payment;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Guild.Donations
{

	public class GuildDonationRankingEntry
	{
		[JsonProperty("member_id")]
		public string MemberId { get; set; }
		public string Name { get; set; }

		public string Currency { get; set; }

		public int Amount { get; set; }

		public Currency GetCurrency()
		{
			return (Currency)System.Enum.Parse(typeof(Currency), Currency, true);
		}
	}

	public class GuildDonationResult
	{
		public string Result {get; set;}
        [JsonProperty("donation_id")]
        public string DonationId {get; set;}
    }
}
