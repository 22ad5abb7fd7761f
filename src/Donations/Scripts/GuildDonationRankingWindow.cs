/*
 * Lists the guild's open donations in a swipe list and reacts to server results for starting,
 * donating to and redeeming donations. Init builds the content provider once, subscribes to the
 * four donation messages and calls RefreshAll. RefreshAll either asks the donation manager to
 * reload outdated donations, showing a waiting indicator that OnDonationsChanged hides, or redraws
 * at once from the cached donations. Each result handler shows a popup, and closing it refreshes
 * the list, except that a "no_member" failure closes the window.
 */
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Donations.Messages;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Guild.Scripts;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.Services;
using System;
using System.Linq;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Guild.Donations.Scripts
{
	public class GuildDonationRankingWindow : GuildBaseWindow
	{

		public SwipeListConfig DonationActionConfig;
		public GameObject WaitForServerDonateActions;
		private SwipeListContentProvider<GuildDonationActionSlotViewModel, IGuildDonation> _donationActionContentProvider;
		private IGuildManager _guildManager;

		protected override void registerServices()
		{
			base.registerServices();
			_guildManager = _serviceLocator.GetService<IGuildManager>();
		}

		protected override void Init()
		{
			base.Init();
			// Created only once, so reopening the window reuses it; the subscriptions below are
			// registered again on every Init through AddSubscribtionForCleanup.
			if(_donationActionContentProvider == null)
			{
				_donationActionContentProvider = new SwipeListContentProvider<GuildDonationActionSlotViewModel, IGuildDonation>(DonationActionConfig) {
					UpdateDelegate = UpdateDonationAction,
					ResetDelegate = ResetDonationAction
				};
			}
			AddSubscribtionForCleanup(_bus.Subscribe<DonationsChangedMessage>(OnDonationsChanged));
			AddSubscribtionForCleanup(_bus.Subscribe<DonationStartedMessage>(OnDonationStarted));
			AddSubscribtionForCleanup(_bus.Subscribe<DonationRedeemedMessage>(OnDonationRedeemed));
			AddSubscribtionForCleanup(_bus.Subscribe<DonationDonatedMessage>(OnDonated));
			RefreshAll();
		}

		public void OpenSelectDonateActionPopup()
		{
			var donationmanager = _guildManager.GetDonationManager();
			// A template is offered unless an active donation with the same template id has no
			// redeemed time, so a template becomes selectable again once its donation is redeemed.
			_bus.Publish(new ShowPopupMessage(this, typeof(SelectGuildDonateActionNotification), new NotificationButton[0], new SelectGuildDonateActionNotificationData
			{
				Title = Loca.Get("guild_popup_select_donation_action_title"),
				DonationTemplates = donationmanager.GetGuildDonationTemplates().Where(e => !donationmanager.GetActiveDonations().Any(f => e.Id == f.TemplateId && f.Redeemed == null))
			}));
		}

		public void RefreshDonations()
		{
			WaitForServerDonateActions.SetActive(true);
			_guildManager.GetDonationManager().RefreshDonations();
		}

		public void RefreshAll()
		{
			// DonationsOutdated decides between a server round trip and an immediate redraw from
			// cached data.
			if(_guildManager.GetDonationManager().DonationsOutdated)
			{
				RefreshDonations();
			} else
			{
				UpdateDonationActions();
			}
		}

		public void RedeemDonation(IGuildDonation donation)
		{
			// Only officers and higher may redeem; for other roles the call does nothing.
			if(_guildManager.UserMember.Role >= GuildMemberRole.Officer)
			{
				_guildManager.GetDonationManager().RedeemDonation(donation);
			}
		}

		public void OnDonationStarted(DonationStartedMessage msg)
		{
			// Result is a string code, either "success" or a failure reason; the reason is also
			// spliced into the key, e.g. "guild_popup_donation_start_failed_" + reason + "_text".
			if(msg.Result == "success")
			{
				_bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_popup_donation_started_text"), Loca.Get("guild_popup_donation_started_title"), "icon_bestaetigen", null, false, notification => RefreshAll()));
			} else
			{
				_bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_popup_donation_start_failed_" + msg.Result + "_text"), Loca.Get("guild_popup_donation_start_failed_title"), "icon_attention", null, false, notification => {
					// A no_member failure closes the window instead of refreshing it.
					if(msg.Result == "no_member")
					{
						OnCloseClicked();
					} else
					{
						RefreshAll();
					}
				}));
			}
		}

		private void OnDonationRedeemed(DonationRedeemedMessage msg)
		{
			if(msg.Result == "success")
			{
				_bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_popup_donation_redeemed_text"), Loca.Get("guild_popup_donation_redeemed_title"), "icon_attention", null, false, notification => RefreshAll()));
			} else
			{
				_bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_popup_donation_redeem_failed_" + msg.Result + "_text"), Loca.Get("guild_popup_donation_redeem_failed_title"), "icon_attention", null, false, notification => {
					if(msg.Result == "no_member")
					{
						OnCloseClicked();
					} else
					{
						RefreshAll();
					}
				}));
			}
		}

		private void OnDonated(DonationDonatedMessage msg)
		{
			// A successful donation refreshes straight away without a popup; failures use
			// FailedReason in the same way the other handlers use Result.
			if(msg.Failed)
			{
				_bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_popup_donate_failed_" + msg.FailedReason + "_text"), Loca.Get("guild_popup_donate_failed_title"), "icon_attention", null, false, notification => {
					if(msg.FailedReason == "no_member")
					{
						OnCloseClicked();
					} else
					{
						RefreshAll();
					}
				}));
			} else
			{
				RefreshAll();
			}
		}

		private void OnDonationsChanged(DonationsChangedMessage msg)
		{
			// Hides the indicator shown by RefreshDonations before drawing the new data.
			WaitForServerDonateActions.SetActive(false);
			UpdateDonationActions();
		}

		private void UpdateDonationActions()
		{
			// Redeemed donations are filtered out, so a donation leaves this list once it is
			// redeemed.
			_donationActionContentProvider.UpdateData(_guildManager.GetDonationManager().GetActiveDonations().Where(e => e.Redeemed == null).ToList());
			DonationActionConfig.UpdateDataProvider(_donationActionContentProvider);
		}

		private void UpdateDonationAction(GuildDonationActionSlotViewModel comp, IGuildDonation data, int index)
		{
			comp.SetData(data);
		}

		private void ResetDonationAction(GuildDonationActionSlotViewModel comp, int index)
		{
			// Passing null hides the slot.
			comp.SetData(null);
		}
	}
}
