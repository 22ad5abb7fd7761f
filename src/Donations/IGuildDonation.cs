using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Mongo;

namespace GalsaNia.Quatatia.Modules.Guild.Donations
{
	/// <summary>
	/// A running or finished donation of the guild, started from a donation template.
	/// </summary>
	public interface IGuildDonation
	{
		MongoId Id { get; }

		string TemplateId { get; }

		/// <summary>
		/// Settable, so a donation shows the amount given at once, before the server confirms it.
		/// </summary>
		int Donated { get; set; }

		/// <summary>
		/// Null until the donation has been collected.
		/// </summary>
		EpochTime Redeemed { get; }
	}
}
