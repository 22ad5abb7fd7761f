/*
 * Popup for paying into one guild donation. ProcessData takes the donation, looks up its template,
 * fills the icon, description, price and progress bar, sizes two amount pagers from the player's
 * balances and requests the ranking, which later arrives as the message subscribed in Init.
 * OnAmountChanged recomputes pager limits, the total and the projected progress whenever a pager
 * moves. DonateClicked reads that total back from the TotalAmount text and sends it. Services are
 * resolved lazily and cached.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GalsaNia.Core.Service;
using GalsaNia.Scripts.Components;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Bank.Payment;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Guild.Messages;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Payment;
using GalsaNia.Quatatia.Services;

namespace GalsaNia.Quatatia.Modules.Guild.Donations.Scripts
{
	/// <summary>
	/// Donation must be set, since ProcessData reads its Id, TemplateId and Donated without a null
	/// check.
	/// </summary>
	public class GuildDonateNotificationData : BaseNotificationData
	{
		public IGuildDonation Donation { get; set; }
	}

	public class GuildDonateNotification : AbstractNotification<GuildDonateNotificationData>
	{
		public Text Title;
		public Image ActionIcon;
		public Text ActionDescription;
		public AmountPager DefaultAmountPager;
		public AmountPager PremiumAmountPager;
		public Image TotalAmountCurrency;
		public Text TotalAmount;
		public Text Price;
		public Image PriceCurrency;
		public ProgressBar ProgressBar;
		public ListConfig RankingConfig;
		public Button DonateButton;
		public GameObject RankingContainer;
		public GameObject WaitForServerRanking;

		/// <summary>
		/// Fill showing the projected progress: amount already donated plus the amount chosen in
		/// the pagers, as a fraction of the price, capped at 1.
		/// </summary>
		public Image ProgressbarDiff;

		private IGuildDonation _donation;
		private IGuildDonationTemplate _donationTemplate;

		private IGuildManager _guildManager;

		/// <summary>
		/// Resolved from ServiceLocator on first access and cached; the three accessors below work
		/// the same way.
		/// </summary>
		private IGuildManager GuildManager
		{
			get { return _guildManager ?? (_guildManager = ServiceLocator.Instance.GetService<Guild.IGuildManager>()); }
		}

		private IBalanceProvider _balanceProvider;

		private IBalanceProvider BalanceProvider
		{
			get { return _balanceProvider ?? (_balanceProvider = ServiceLocator.Instance.GetService<IBalanceProvider>()); }
		}

		private IGameConstants _gameConstants;

		private IGameConstants GameConstants
		{
			get { return _gameConstants ?? (_gameConstants = ServiceLocator.Instance.GetService<IGameConstants>()); }
		}

		private IPaymentManager _paymentManager;

		private IPaymentManager PaymentManager
		{
			get { return _paymentManager ?? (_paymentManager = ServiceLocator.Instance.GetService<IPaymentManager>()); }
		}
		ListProvider<GuildDonationRankingEntry, GuildDonationEntryViewModel> _rankingProvider;

		protected override void Init()
		{
			base.Init();
			if (_rankingProvider == null)
			{
				_rankingProvider = new ListProvider<GuildDonationRankingEntry, GuildDonationEntryViewModel>(RankingConfig)
				{
					UpdateWithIndexDelegate = UpdateRanking
				};
			}

            AddSubscribtionForCleanup(_bus.Subscribe<DonationRankingForDonationChangedMessage>(OnDonationRankingForDonationChanged));
		}

	    /// <summary>
	    /// Shows the ranking container, but replaces the rows only when the message is for the
	    /// donation shown now, sorted by amount with the highest first.
	    /// </summary>
	    private void OnDonationRankingForDonationChanged(DonationRankingForDonationChangedMessage msg)
	    {
	        WaitForServerRanking.SetActive(false);
	        RankingContainer.SetActive(true);
            if(_donation != null && msg.DonationId == _donation.Id)
                _rankingProvider.UpdateData(msg.Entries.OrderByDescending(f => f.Amount));
	    }
	    private void UpdateRanking(GuildDonationEntryViewModel comp, GuildDonationRankingEntry data, int index)
	    {
	        comp.SetData(data,index);
	    }

        /// <summary>
        /// The ranking area is reset to waiting before the request, so old rows stay hidden until
        /// the reply arrives.
        /// </summary>
        protected override void ProcessData(GuildDonateNotificationData data)
        {
            _donation = data.Donation;
            WaitForServerRanking.SetActive(true);
            RankingContainer.SetActive(false);
            GuildManager.GetDonationManager().RefreshRankingForDonation(_donation.Id);
			_donationTemplate = GuildManager.GetDonationManager().GetDonationTemplate(_donation.TemplateId);
            if (Title != null)
            {
                Title.text = data.Title;
            }
            ActionIcon.sprite = VOGuildDonationTemplate.GetIcon(_donationTemplate.Id);
            ActionDescription.text = VOGuildDonationTemplate.GetDescriptionTranslation(_donationTemplate.Id);
			// A Default template shows both pagers, since premium can be exchanged to cover the
			// rest; a Premium template hides the Default pager.
			if (_donationTemplate.Currency == Currency.Default)
			{
				DefaultAmountPager.gameObject.SetActive(true);
				PremiumAmountPager.gameObject.SetActive(true);
			}
			else if (_donationTemplate.Currency == Currency.Premium)
			{
				DefaultAmountPager.gameObject.SetActive(false);
				PremiumAmountPager.gameObject.SetActive(true);
			}
			TotalAmountCurrency.sprite = IconUtils.GetIcon(Notifications.Icons.GetIconForCurrency(_donationTemplate.Currency));
			PriceCurrency.sprite = IconUtils.GetIcon(Notifications.Icons.GetIconForCurrency(_donationTemplate.Currency));
			Price.text = StringUtils.FormatNumber(_donationTemplate.Price);
			ProgressBar.MinAmount = 0;
            ProgressBar.MaxAmount = _donationTemplate.Price;
            ProgressBar.CurrentAmount = _donation.Donated;
			uint amountDefaultCurrency = BalanceProvider.GetBalance(Currency.Default);
			uint amountPremiumCurrency = BalanceProvider.GetBalance(Currency.Premium);
			// Each pager's maximum is the smaller of the remaining amount and that currency's
			// balance: price 1000, donated 200 and balance 500 gives 500, while balance 900 gives
			// 800.
			DefaultAmountPager.Init(0,_donationTemplate.Price - _donation.Donated < amountDefaultCurrency ?
				_donationTemplate.Price - _donation.Donated : (int)amountDefaultCurrency, 0);
			PremiumAmountPager.Init(0,_donationTemplate.Price - _donation.Donated < amountPremiumCurrency ?
				_donationTemplate.Price - _donation.Donated : (int)amountPremiumCurrency, 0);
			ProgressbarDiff.fillAmount = 0;
			ProgressBar.ShowCustomText = true;
			ProgressBar.CustomText = Mathf.FloorToInt(ProgressBar.CurrentAmount).ToString();
			DonateButton.interactable = false;
        }

	    /// <summary>
	    /// For a Default template, the chosen premium is first exchanged into default currency and
	    /// the window closed; the total then sent already counts that premium at its converted
	    /// value.
	    /// </summary>
	    public void DonateClicked()
		{
			bool premiumToDefault = false;
			if (_donationTemplate.Currency == Currency.Default)
			{
				Close();
				PaymentManager.ExecuteRequest(new ExchangeDiamondsRequest(new VOPrice((uint)PremiumAmountPager.CurrentAmount, Currency.Premium)));
				premiumToDefault = true;
            }
            int amount;
			// Dots are removed before parsing, so text like 1.500 reads as 1500; an unparsable or
			// zero total sends no donation.
			if (int.TryParse(TotalAmount.text.Replace(".", string.Empty), out amount) && amount > 0)
            {
				if (!premiumToDefault)
					Close();

                // Clamped to the template price, so 1200 against a price of 1000 sends 1000.
                GuildManager.GetDonationManager().Donate(_donation, Mathf.Clamp(amount, 0, _donationTemplate.Price));
            }
		}

		public void OnAmountChanged()
		{
			if (_donationTemplate.Currency == Currency.Default)
			{
				//default always filled up before premium gets used
				float diff = _donationTemplate.Price - _donation.Donated - DefaultAmountPager.CurrentAmount;
				// Premium is capped at what is needed to fill the gap the default amount leaves:
				// price 1000, donated 200, default 300 and a factor of 10 leave 500, so at most 50
				// premium, or less if the balance is lower.
				var currencyNeeded = Mathf.FloorToInt(diff / GameConstants.GetNumber("default_to_premium_factor"));
				PremiumAmountPager.MaxAmount =
					(int) Mathf.Min(BalanceProvider.GetBalance(Currency.Premium), currencyNeeded);
				
				//recalc 
				float premiumAsDefault = (PremiumAmountPager.CurrentAmount*GameConstants.GetNumber("default_to_premium_factor"));
				// The default limit follows the premium choice: 20 premium at factor 10 counts as
				// 200, leaving 600, clamped between 0 and the default balance.
				diff = _donationTemplate.Price - _donation.Donated - premiumAsDefault;
				DefaultAmountPager.MaxAmount = (int)Mathf.Clamp(diff, 0f,BalanceProvider.GetBalance(Currency.Default));

				// In default units; in the example 200 + 300 = 500, projecting (200 + 500) / 1000
				// = 0.7, while a zero price projects 0.
				float totalAmount = premiumAsDefault + DefaultAmountPager.CurrentAmount;
				float progressBarProgress = ProgressBar.MaxAmount == 0f ? 0f : (ProgressBar.CurrentAmount + totalAmount) / ProgressBar.MaxAmount;
				ProgressBar.CustomText = Mathf.FloorToInt(ProgressBar.CurrentAmount + totalAmount).ToString();
				progressBarProgress = Math.Min(1, progressBarProgress);
				ProgressbarDiff.fillAmount = progressBarProgress;
				TotalAmount.text = StringUtils.FormatNumber(totalAmount);
				DonateButton.interactable = totalAmount > 0;
			}
			else if (_donationTemplate.Currency == Currency.Premium)
			{
				TotalAmount.text = StringUtils.FormatNumber(PremiumAmountPager.CurrentAmount);
				float progressBarProgress = ProgressBar.MaxAmount == 0f ? 0f : (ProgressBar.CurrentAmount + PremiumAmountPager.CurrentAmount) / ProgressBar.MaxAmount;
				ProgressBar.CustomText = Mathf.FloorToInt(ProgressBar.CurrentAmount + PremiumAmountPager.CurrentAmount).ToString();
				progressBarProgress = Math.Min(1, progressBarProgress);
				ProgressbarDiff.fillAmount = progressBarProgress;
				DonateButton.interactable = PremiumAmountPager.CurrentAmount > 0;
			}
		}
	}
}
