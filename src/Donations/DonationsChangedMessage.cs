/*
 * Signal-only bus message that carries nothing but its sender.
 */
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Guild.Donations
{
	public class DonationsChangedMessage : MessageBase
	{
		public DonationsChangedMessage(object sender) : base(sender)
		{
		}
	}
}
