/*
 * Identifies the contest and template whose reward tiers GuildContestRewardsInfoNotification
 * shows, opened as an overlay.
 */
using GalsaNia.Quatatia.Modules.Notifications;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
    public class GuildContestRewardsInfoNotificationData : BaseNotificationData
    {
        public override WindowMode WindowMode => WindowMode.ShowOverlay;

        public string ContestId { get; set; }
        public string TemplateId { get; set; }
    }
}
