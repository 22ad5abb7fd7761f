/*
 * Renders one entry of the participation list. SetData stores a contest and the caller's
 * permission and redraws at once. Animal contests show their product, reward product, title,
 * remaining time and participate button, and a null contest hides the entry. Participate does not
 * join directly: it opens the participation info popup with the same contest and permission.
 */
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Backend;
using GalsaNia.Quatatia.Modules.Guild.Messages;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.Services;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
  public class GuildContestParticipationViewModel : ViewModelBehavior
  {
    public GameObject AnimalState;
    public GameObject ParticipateButton;
    public Text ContestName;
    public Text TimerText;

    public ProductImage ContestProduct;
    public ProductImage RewardProduct;

    private IGuildContest _contest;
    private bool _hasPermission;

    /// <summary>
    /// Static and shared by every instance: the first instance to register services fills it, and
    /// later instances reuse it.
    /// </summary>
    private static IProductManager _productManager;

    public void SetData(IGuildContest contest, bool hasPermission)
    {
      _contest = contest;
      _hasPermission = hasPermission;
      Refresh();
    }

    protected override void registerServices()
    {
      base.registerServices();
      if (_productManager == null)
      {
        _productManager = _serviceLocator.GetService<IProductManager>();
      }
    }

    private void Refresh()
    {
      if (_contest == null)
      {
        AnimalState.SetActive(false);
      }
      else if (_contest is AnimalContest)
      {
        AnimalState.SetActive(true);
        var contest = (AnimalContest)_contest;

        var product = _productManager.GetTemplate(contest.ProductId);
        ContestProduct.Product = product;
        RewardProduct.Product = _productManager.GetTemplate(_contest.RewardProductId);
        ContestName.text = Loca.Get("window_guild_contest_title", "product", product.Translation);
        // The timer text is set only when SetData runs, so it shows the remaining time at that
        // moment.
        TimerText.text = DateUtils.timeSpanString(_contest.EndDate.GetRemainingSeconds(), false);

        // The button appears only when the list window grants permission.
        ParticipateButton.SetActive(_hasPermission);
      }
    }

    public void Participate()
    {
      _bus.Publish(new ShowPopupMessage(this, typeof(GuildContestParticipationInfoNotification), new NotificationButton[0], new GuildContestParticipationInfoNotificationData { Contest = _contest, ParticipateEnabled = _hasPermission }));
    }
  }
}
