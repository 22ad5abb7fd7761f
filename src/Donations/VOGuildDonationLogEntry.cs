/*
 * Donation history log entry that adds the donation id and its template id, read from JSON, to the
 * base guild log entry.
 */
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Helper;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Guild.Donations
{

	public class VOGuildDonationLogEntry : VOGuildLogEntry
	{

		[JsonProperty("donation_id")]
		public MongoId DonationId { get; set; }

		[JsonProperty("donation_template_id")]
		public MongoId DonationTemplateId { get; set; }
	}
}
