/*
 * Published by GuildNotificationManager when fetching notifications reports a service error; it
 * carries only the sender.
 */
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Guild.Messages
{
    public class FetchGuildNotificationsFailedMessage : MessageBase
    {
        public FetchGuildNotificationsFailedMessage(object sender)
            : base (sender)
        { }
    }
}
