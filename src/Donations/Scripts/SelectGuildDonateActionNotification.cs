/*
 * Popup that lists donation templates the user can start. ProcessData stores the title and sorts
 * the passed templates, and Init feeds them into a swipe list whose slots get a template, or null
 * to hide them. Choosing a template closes this popup and opens a yes/no confirmation, which
 * starts the donation only if the user is an officer or higher.
 */
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Payment;
using GalsaNia.Quatatia.Services;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Donations.Scripts
{

	public class SelectGuildDonateActionNotification : AbstractNotification<SelectGuildDonateActionNotificationData>
	{

		public Text Title;
		public SwipeListConfig DonateActionsConfig;
		private SwipeListContentProvider<SelectableGuildDonateActionViewModel, IGuildDonationTemplate> _contentProvider;
		private IEnumerable<IGuildDonationTemplate> _templates;

		protected override void Init()
		{
			base.Init();
			if(_contentProvider == null)
			{
				_contentProvider = new SwipeListContentProvider<SelectableGuildDonateActionViewModel, IGuildDonationTemplate>(DonateActionsConfig) {
					UpdateDelegate = UpdateDonateActions,
					ResetDelegate = ResetDonateActions
				};
			}
			// Uses _templates as set by ProcessData.
			_contentProvider.UpdateData(_templates);
			DonateActionsConfig.UpdateDataProvider(_contentProvider);
		}

		private void ResetDonateActions(SelectableGuildDonateActionViewModel comp, int index)
		{
			comp.Template = null;
		}

		private void UpdateDonateActions(SelectableGuildDonateActionViewModel comp, IGuildDonationTemplate data, int index)
		{
			comp.Template = data;
		}

		protected override void ProcessData(SelectGuildDonateActionNotificationData data)
		{
			_onClose = data.OnClose;
			if(Title != null)
			{
				Title.text = data.Title;
			}
			var guildManager = ServiceLocator.Instance.GetService<IGuildManager>();
			var guildLevel = guildManager.Guild.CurrentLevel;
			// Templates that are not reusable and already have an active donation go last, because
			// false sorts before true. Unlocked templates come before locked ones, then rising
			// minimum level. At guild level 3, minimum levels 5, 1 and 3 become 1, 3, 5, with 5
			// locked.
			_templates = data.DonationTemplates.OrderBy(e=>(!e.Reusable && guildManager.GetDonationManager().GetActiveDonations().Any(f=>e.Id == f.TemplateId))).ThenByDescending(e=>e.MinLevel <= guildLevel).ThenBy(e=>e.MinLevel);
		}

		public void SelectDonateAction(IGuildDonationTemplate template)
		{
			Close();
			_bus.Publish<Modules.Notifications.Messages.ShowPopupMessage>(new Modules.Notifications.Messages.ShowTextMessageYesNo(this, Loca.Get("start_donation_confirmation_text", "title", Loca.Get(template.Id)), Loca.Get("start_donation_confirmation_title"), "icon_guild_donation", a => {
				var service = ServiceLocator.Instance.GetService<IGuildManager>();
				// The role is checked again when the confirmation is accepted.
				if(service.UserMember.Role >= GuildMemberRole.Officer)
				{
					service.GetDonationManager().StartDonation(template);
				}
			}, null, true));
		}
	}

	public class SelectGuildDonateActionNotificationData : BaseNotificationData
	{

		/// <summary>
		/// The templates to list; ProcessData sorts them again.
		/// </summary>
		public IEnumerable<IGuildDonationTemplate> DonationTemplates;
		public NotificationDelegate OnClose { set; get; }
	}
}
