/*
 * Shows one donation ranking row with the member name and formatted amount; a null entry blanks
 * both texts and a null name shows as empty.
 */
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.TextPro;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Donations.Scripts
{

	public class GuildDonationEntryViewModel : ViewModelBehavior
	{

		public KaTextGui Username;
		public KaTextGui Donation;

		public void SetData(GuildDonationRankingEntry entry, int position = 0)
		{
			if(entry == null)
			{
				Username.text = string.Empty;
				Donation.text = string.Empty;
				return;
			}
			Username.text = entry.Name ?? string.Empty;
			Donation.text = StringUtils.FormatNumber(entry.Amount);
		}
	}
}
