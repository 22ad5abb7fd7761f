/*
 * Popup announcing a guild's contest result. It shows the reward action, the rank reached, the
 * guild XP of the tier containing that rank, and texts naming the contest product.
 */
using System.Linq;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Modules.Triggers.Actions;
using GalsaNia.Quatatia.Services;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
  public class GuildContestRewardsNotification : AbstractNotification<GuildContestRewardsNotificationData>
  {
    public Text GuildPoints;
    public Text RankReached;
    public Text ContestName;
    public Text FlavourText;

    public ActionViewModel Action;

    private Backend.VOGuildContestReward _reward;

    protected override void ProcessData(GuildContestRewardsNotificationData data)
    {
      _reward = data.Reward;
    }

	protected override void Init()
	{
	  base.Init();
	  // The as cast yields null when the reward action is not an IVisualizableAction.
	  Action.Action = _reward.RewardAction as IVisualizableAction;
	  RankReached.text = _reward.Rank.ToString();

      var xp = -1;
      // First throws if no template has the reward's template id.
      var template = _serviceLocator.GetService<IGuildManager>().GetContestManager().GetTemplates().First(e => e.Id == _reward.TemplateId);
      // If several tiers contain the rank, the last one in the list wins.
      foreach (var rewardInfo in template.RewardInfos)
      {
        // Both bounds are inclusive: ranks 4, 5 and 10 match tier 4-10.
        if (_reward.Rank >= rewardInfo.MinRank && _reward.Rank <= rewardInfo.MaxRank)
          xp = rewardInfo.GuildXp;
      }

      // If no tier contains the rank, xp is still -1 and the tier with the highest MaxRank is
      // used. For example, rank 60 with tiers ending at 10 and 50 gets the XP of the tier ending
      // at 50.
      if (xp < 0)
        xp = template.RewardInfos.OrderByDescending(e => e.MaxRank).First().GuildXp;

      GuildPoints.text = xp.ToString();
      var productName = _serviceLocator.GetService<IProductManager>().GetTemplate(_reward.ProductId).Translation;
	  ContestName.text = Loca.Get("guild_contest_rewards_notification_contest_name", "product", productName);
	  FlavourText.text = Loca.Get("guild_contest_rewards_notification_description", "name", productName, "rank", _reward.Rank.ToString());
	}
  }
}
