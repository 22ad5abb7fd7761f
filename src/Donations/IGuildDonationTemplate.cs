using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Payment;

namespace GalsaNia.Quatatia.Modules.Guild.Donations
{
	/// <summary>
	/// What a donation costs in total and from which guild level it may be started.
	/// </summary>
	public interface IGuildDonationTemplate
	{
		MongoId Id { get; }

		int MinLevel { get; }

		/// <summary>
		/// Whether the template may be started again while a donation of it is active.
		/// </summary>
		bool Reusable { get; }

		int Price { get; }

		Currency Currency { get; }
	}
}
