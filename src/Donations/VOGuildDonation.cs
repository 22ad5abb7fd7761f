/*
 * Guild donation record read from JSON, holding the template id, the amount donated so far, the
 * creation time and a redeemed time that the views treat as unredeemed when null.
 */
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Payment;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Guild.Donations
{

	public class VOGuildDonation : IGuildDonation
	{

		[JsonProperty("_id")]
		public MongoId Id { get; set; }

		[JsonProperty("template_id")]
		public string TemplateId { get; set; }

		[JsonProperty("donated")]
		public int Donated { get; set; }

		[JsonProperty("created")]
		public EpochTime Created { get; set; }

		[JsonProperty("redeemed")]
		public EpochTime Redeemed { get; set; }
	}
}
