/*
 * Shows one selectable template in the selection popup. Assigning Template redraws the slot,
 * hiding it for null and otherwise showing the icon, localized title, price and currency. A
 * template needing a higher guild level shows a lock and disables the button. A click sends
 * SelectDonateAction up the hierarchy with the template, and the tooltip shows its localized
 * description.
 */
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Modules.ToolTips;
using GalsaNia.Quatatia.Services;
using GalsaNia.Quatatia.TextPro;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Donations.Scripts
{
	public class SelectableGuildDonateActionViewModel : ViewModelBehavior, ITextToolTipProvider
	{

		public GameObject Lock;
		public Button SelectButton;
		public Text Title;
		public Text Price;
		public Image CurrencyIcon;
		public Image Icon;
		private IGuildDonationTemplate _template;

		public IGuildDonationTemplate Template
		{
			get
			{
				return _template;
			}
			set
			{
				_template = value;
				Refresh();
			}
		}

		private void Refresh()
		{
			if(_template == null)
			{
				gameObject.SetActive(false);
				return;
			}
			gameObject.SetActive(true);
			Icon.sprite = VOGuildDonationTemplate.GetIcon(_template.Id);
			var service = ServiceLocator.Instance.GetService<IGuildManager>();
			bool levelReached = service.Guild.CurrentLevel >= _template.MinLevel;
			// For example, a level 4 guild and a MinLevel of 5 show the lock and disable the
			// button; level 5 or higher enables it.
			SelectButton.enabled = levelReached;
			Lock.SetActive(!levelReached);
			Title.text = Loca.Get(_template.Id);
			Price.text = StringUtils.FormatNumber(_template.Price);
			CurrencyIcon.sprite = IconUtils.GetIcon(Modules.Notifications.Icons.GetIconForCurrency(_template.Currency));
		}

		public void OnClick()
		{
			SendMessageUpwards("SelectDonateAction", _template);
		}

		public string ToolTipTitle
		{
			get
			{
				return null;
			}
		}

		public string ToolTipText
		{
			get
			{
				// Returns null when no template is assigned.
				return (_template == null) ? null : VOGuildDonationTemplate.GetDescriptionTranslation(_template.Id);
			}
		}
	}
}
