/*
 * Two payload types for donation history log entries: one for an action on a donation template and
 * one for an amount donated in some currency. Each also holds the member, username and message,
 * all set only by the constructors.
 */
using GalsaNia.Quatatia.Modules.Log;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Payment;

namespace GalsaNia.Quatatia.Modules.Guild.Donations
{
	public class GuildDonationHistoryActionLogEntryData : IGuildDonationHistoryLogEntryData
	{

		public MongoId MemberId { get; private set; }
		public string Username { get; private set; }
		public string Message { get; private set; }
		public string DonationTemplateId { get; private set; }

		public GuildDonationHistoryActionLogEntryData(MongoId memberId, string donationTemplateId, string username, string message)
		{
			MemberId = memberId;
			DonationTemplateId = donationTemplateId;
			Username = username;
			Message = message;
		}
	}

	public class GuildDonationHistoryDonatedLogEntryData : IGuildDonationHistoryLogEntryData
	{
		public MongoId MemberId { get; private set; }
		public int DonatedAmount { get; private set; }
		private readonly string _currency;
		/// <summary>
		/// Parsed case-insensitively on every read, so premium maps to Currency.Premium, and an
		/// unknown name throws ArgumentException here rather than at construction.
		/// </summary>
		public Currency Currency { get { return (Currency) System.Enum.Parse(typeof (Currency), _currency, true); } }
		public string Username { get; private set; }
		public string Message { get; private set; }

		public GuildDonationHistoryDonatedLogEntryData(MongoId memberId, int donatedAmount, string currency, string username, string message)
		{
			MemberId = memberId;
			DonatedAmount = donatedAmount;
			_currency = currency;
			Username = username;
			Message = message;
		}
	}
}
