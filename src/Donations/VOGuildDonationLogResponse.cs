/*
 * Response holding one page of donation log entries together with the page number.
 */
using GalsaNia.Quatatia.Modules.Log;
using System.Collections.Generic;

namespace GalsaNia.Quatatia.Modules.Guild.Donations
{

	public class VOGuildDonationLogResponse : ILogResponse<VOGuildDonationLogEntry>
	{
		public List<VOGuildDonationLogEntry> Logs { get; set; }
		public int Page { get; set; }
	}
}
