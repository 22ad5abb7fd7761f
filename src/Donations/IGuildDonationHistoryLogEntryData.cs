using GalsaNia.Quatatia.Modules.Mongo;

namespace GalsaNia.Quatatia.Modules.Guild.Donations
{
	/// <summary>
	/// What every entry of the donation history names: the member and the text shown.
	/// </summary>
	public interface IGuildDonationHistoryLogEntryData
	{
		MongoId MemberId { get; }

		string Username { get; }

		string Message { get; }
	}
}
