/*
 * Shows one active guild donation in a slot. SetData hides the slot for null. Otherwise it fills
 * the icon, localized title, currency icon and price from the donation's template, then switches
 * between a donate state and a collect state. The donate state shows a progress bar from 0 to the
 * template price. The collect state appears once the donated amount reaches the price or the
 * donation has a redeemed time, and its button is clickable only for officers and higher roles.
 * The button handlers either publish a donate popup carrying the stored donation or send
 * RedeemDonation up the hierarchy.
 */
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.Services;
using GalsaNia.Quatatia.TextPro;
using UnityEngine;
using UnityEngine.UI;
using NotificationButton = GalsaNia.Quatatia.Modules.Notifications.NotificationButton;

namespace GalsaNia.Quatatia.Modules.Guild.Donations.Scripts
{
	public class GuildDonationActionSlotViewModel : ViewModelBehavior
	{

		public GameObject Occupied;
		public GameObject PriceBase;
		public Image Icon;
		public Text Title;
		public Image CurrencyIcon;
		public Text Price;
		public ProgressBar ProgressBar;
		public Button Donate;
		public Button CollectDonation;

		private IGuildDonation _donation;
		private IGuildManager _guildManager;

		/// <summary>
		/// Resolves the guild manager from the service locator on first use and caches it in
		/// _guildManager.
		/// </summary>
		private IGuildManager GuildManager { get { return _guildManager ?? (_guildManager = ServiceLocator.Instance.GetService<IGuildManager>()); } }

		public void SetData(IGuildDonation donation)
		{
			// A null donation only hides the slot; _donation keeps whatever it held before.
			if(donation == null)
			{
				gameObject.SetActive(false);
			} else
			{
				gameObject.SetActive(true);
				Occupied.SetActive(true);
				_donation = donation;
				var template = GuildManager.GetDonationManager().GetDonationTemplate(_donation.TemplateId);
				Icon.sprite = VOGuildDonationTemplate.GetIcon(_donation.TemplateId);
				Title.text = Loca.Get(template.Id);
				CurrencyIcon.sprite = IconUtils.GetIcon(Modules.Notifications.Icons.GetIconForCurrency(template.Currency));
				Price.text = StringUtils.FormatNumber(template.Price);
				// Still open while under the price and not redeemed. For example, price 500 with
				// 320 donated shows the bar at 320 of 500 with the text "320".
				if(_donation.Donated < template.Price && _donation.Redeemed == null)
				{
					CollectDonation.gameObject.SetActive(false);
					ProgressBar.gameObject.SetActive(true);
					PriceBase.SetActive(true);
					Donate.gameObject.SetActive(true);
					ProgressBar.MinAmount = 0;
					ProgressBar.MaxAmount = template.Price;
					ProgressBar.CurrentAmount = _donation.Donated;
					ProgressBar.ShowCustomText = true;
					ProgressBar.CustomText = Mathf.FloorToInt(ProgressBar.CurrentAmount).ToString();
				} else
				{
					CollectDonation.gameObject.SetActive(true);
					PriceBase.SetActive(false);
					// Relies on role ordering: Officer and any role above it can collect, while
					// lower roles see a disabled button.
					CollectDonation.interactable = GuildManager.UserMember.Role >= GuildMemberRole.Officer;
					ProgressBar.gameObject.SetActive(false);
					Donate.gameObject.SetActive(false);
				}
			}
		}

		public void OnDonateClicked()
		{
			_bus.Publish(new ShowPopupMessage(this, typeof(GuildDonateNotification), new NotificationButton[0], new GuildDonateNotificationData
			{
				Title = Loca.Get("guild_popup_donate_title"),
				Donation = _donation
			}));
		}

		public void OnCollectDonationClicked()
		{
			// Reaches any RedeemDonation method on this object or its parents;
			// GuildDonationRankingWindow declares one, and it checks the officer role again.
			SendMessageUpwards("RedeemDonation", _donation);
		}

	}
}
