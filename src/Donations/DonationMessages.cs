/*
 * Bus messages for donations. DonationDonatedMessage reports a payment with its amount and, on
 * failure, a flag and reason that default to false and an empty string. The two ranking messages
 * carry ranking entries; the per-donation one also carries the donation id, which
 * GuildDonateNotification compares against the donation it shows.
 */
using GalsaNia.Core.Messages;
using System.Collections.Generic;

namespace GalsaNia.Quatatia.Modules.Guild.Donations
{
	public class DonationDonatedMessage : MessageBase
	{
		public string DonationId { get; private set; }
		public int Amount { get; private set; }
		public bool Failed { get; private set; }
		public string FailedReason { get; private set; }
		public DonationDonatedMessage(object sender, string donationId, int amount, bool failed = false, string failedReason = "") : base(sender)
		{
			DonationId = donationId;
			Amount = amount;
			Failed = failed;
			FailedReason = failedReason;
		}
	}

	public class DonationRankingChangedMessage : MessageBase
	{
		
		public List<GuildDonationRankingEntry> Entries { get; private set; }
		public DonationRankingChangedMessage(object sender, List<GuildDonationRankingEntry> entries) : base(sender)
		{
			Entries = entries;
		}
	}
    public class DonationRankingForDonationChangedMessage : MessageBase
    {
        public List<GuildDonationRankingEntry> Entries { get; private set; }
        public string DonationId { get; private set; }
        public DonationRankingForDonationChangedMessage(object sender, List<GuildDonationRankingEntry> entries, string donationId) : base(sender)
        {
            Entries = entries;
            DonationId = donationId;
        }
    }
}
