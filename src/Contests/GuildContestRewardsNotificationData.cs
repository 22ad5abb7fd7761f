/*
 * Carries the reward to announce. Two such notifications count as equal when their rewards share a
 * contest id, so equality ignores rank and product.
 */
using GalsaNia.Quatatia.Modules.Guild.Backend;
using GalsaNia.Quatatia.Modules.Notifications;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
  public class GuildContestRewardsNotificationData : BaseNotificationData
  {
    public VOGuildContestReward Reward { get; set; }

    public override bool Equals(INotificationData other)
    {
      return GetType() == other.GetType() && Reward.ContestId == ((GuildContestRewardsNotificationData)other).Reward.ContestId;
    }
  }
}
