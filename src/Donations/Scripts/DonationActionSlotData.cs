/*
 * Pairs a donation with a flag for adding a new slot; the flag defaults to false.
 */
namespace GalsaNia.Quatatia.Modules.Guild.Donations.Scripts
{
	public class DonationActionSlotData
	{
		public IGuildDonation Donation;
		public bool AddNewSlot;
		public DonationActionSlotData(IGuildDonation donation, bool addNewSlot = false)
		{
			Donation = donation;
			AddNewSlot = addNewSlot;
		}
	}
}
