/*
 * Carries the contest to describe and whether the participate button is offered to
 * GuildContestParticipationInfoNotification.
 */
using GalsaNia.Quatatia.Modules.Guild.Backend;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Notifications;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
  public class GuildContestParticipationInfoNotificationData : BaseNotificationData
  {
    public IGuildContest Contest { get; set; }
    public bool ParticipateEnabled { get; set; }
  }
}
