using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Log;

namespace GalsaNia.Quatatia.Modules.Guild.Donations
{
	/// <summary>
	/// The guild's donation log, fetched page by page.
	/// </summary>
	public interface IGuildDonationHistory
	{
		IEnumerable<Entry> Entries { get; }

		void GetLog(IEnumerable<string> filters, long timestamp, int count, bool fullRefresh);

		void ClearLog();
	}
}
