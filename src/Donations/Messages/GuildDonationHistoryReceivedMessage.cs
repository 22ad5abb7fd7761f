/*
 * Bus message carrying how many log entries a donation history response held, zero included.
 */
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Guild.Donations.Messages
{
	public class GuildDonationHistoryReceivedMessage : MessageBase
	{
		public int Count { get; private set; }
		public GuildDonationHistoryReceivedMessage(object sender, int count) : base(sender)
		{
			Count = count;
		}
	}
}
