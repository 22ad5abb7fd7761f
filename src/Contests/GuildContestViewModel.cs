/*
 * Main panel for the guild's current contest. Setting Contest redraws it: a null contest hides the
 * animal state, and an animal contest fills the product and reward images, title, description,
 * remaining time and provider icon. Four button handlers publish popups on the bus for donating,
 * the global ranking, the guild ranking and the reward tiers, each seeded from the stored contest.
 */
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.Services;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
	public class GuildContestViewModel : ViewModelBehavior
	{
		[Header("States")] 
		public GameObject AnimalState;

		[Header("AnimalContest")]
		public ProductImage ContestProduct;
		public ProductImage RewardProduct;
		public Text Title;
		public Text Description;
		public Text TimerText;
		public Image CharacterImage;

		private IGuildContest _contest;

		/// <summary>
		/// Static and shared: the first instance to register services fills it for all instances.
		/// </summary>
		private static IProductManager _productManager;

		protected override void registerServices()
		{
			base.registerServices();
			if (_productManager == null)
			{
				_productManager = _serviceLocator.GetService<IProductManager>();
			}
		}

		public IGuildContest Contest
		{
			get { return _contest; }
			set
			{
				_contest = value;
				Refresh();
			}
		}

		private void Refresh()
		{
			if (_contest == null)
			{
				AnimalState.SetActive(false);
				return;
			}

			// Other contest types leave the view as it was.
			if (_contest is AnimalContest)
			{
				AnimalState.SetActive(true);
				var contest = (AnimalContest)_contest;

				var product = _productManager.GetTemplate(contest.ProductId);
				ContestProduct.Product = product;
				RewardProduct.Product = _productManager.GetTemplate(_contest.RewardProductId);
				// The description key is the template id plus "_contest_description", so it
				// matches the text shown by the participation info popup.
				Description.text = Loca.Get(_contest.TemplateId + "_contest_description", "product", product.Translation);
				Title.text = Loca.Get("window_guild_contest_title", "product", product.Translation);
				// The remaining time is captured only when Contest is set.
				TimerText.text = DateUtils.timeSpanString(_contest.EndDate.GetRemainingSeconds(), false);
				CharacterImage.sprite = IconUtils.GetIcon(_contest.Provider);
			}
		}

		public void Donate()
		{
			_bus.Publish(new ShowPopupMessage(this, typeof(GuildContestDonationNotification), new NotificationButton[0], new GuildContestDonationNotificationData { Contest = _contest }));
		}

	  public void ShowGlobalRanking()
		{
			_bus.Publish(new ShowPopupMessage(this, typeof(GuildContestGlobalRankingNotification), new NotificationButton[0], new GuildContestGlobalRankingNotificationData
			{
			  ContestId = _contest.Id
			}));
		}

		public void ShowGuildRanking()
		{
            // Requires an animal contest: the cast throws for other contest types, and a null
            // contest throws as well.
            _bus.Publish(new ShowPopupMessage(this, typeof(GuildContestGuildRankingNotification), new NotificationButton[0], new GuildContestGuildRankingNotificationData
			{
			  GuildScores = _contest.Score,
			  ProductName = _productManager.GetTemplate(((AnimalContest)_contest).ProductId).Translation
			}));
		}

		public void ShowRewards()
		{
			// Passes only ids; the rewards popup looks up the template and fetches the ranking
			// itself.
			_bus.Publish(new ShowPopupMessage(this, typeof(GuildContestRewardsInfoNotification), new NotificationButton[0], new GuildContestRewardsInfoNotificationData
			{
				ContestId = _contest.Id,
				TemplateId = _contest.TemplateId
			}));
		}
	}
}
