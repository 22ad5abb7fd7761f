/*
 * Notification data for the member role popup, adding the guild member whose name, id and role the
 * popup uses.
 */
using GalsaNia.Quatatia.Modules.Guild;
using GalsaNia.Quatatia.Modules.Notifications;

namespace GalsaNia.Quatatia.Modules.Guild.Notification
{
    public class ChangeRoleNotificationData : StandardNotificationData
    {
        public ChangeRoleNotificationData () : base(true)
        {
        }

        public IGuildMember Member { get; set; }
    }
}
