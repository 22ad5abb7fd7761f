/*
 * Log entry data linking a donation id to a member id, both fixed at construction.
 */
using GalsaNia.Quatatia.Modules.Log;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Payment;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Guild.Donations
{
	public class GuildDonationLogEntry : IEntryData
	{
		public MongoId DonationId { get; private set; }
		public MongoId MemberId { get; private set; }
		public GuildDonationLogEntry(MongoId donationId, MongoId memberId)
		{
			DonationId = donationId;
			MemberId = memberId;
		}
	}
}
