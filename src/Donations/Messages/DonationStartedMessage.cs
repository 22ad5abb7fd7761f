/*
 * Bus message carrying a started donation's id together with a result string, both fixed at
 * construction.
 */
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Guild.Donations.Messages
{
	public class DonationStartedMessage : MessageBase
	{
		public string DonationId { get; private set; }
		public string Result { get; private set; }
		public DonationStartedMessage(object sender, string donationId, string result) : base(sender)
		{
			DonationId = donationId;
			Result = result;
		}
	}
}
