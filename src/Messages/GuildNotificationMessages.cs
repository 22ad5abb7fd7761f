/*
 * Messages that GuildNotificationManager publishes about guild notifications: fetched data, an
 * update being ready, and a failed send.
 */
using System.Collections.Generic;
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Modules.Guild.Notification;

namespace GalsaNia.Quatatia.Modules.Guild.Messages
{
    /// <summary>
    /// Notifications holds the merged list and is null when neither list is loaded. The two flags
    /// say whether the newest and pinned lists have been loaded.
    /// </summary>
    public class GuildNotificationsFetchedMessage : MessageBase {

        public GuildNotificationsFetchedMessage(object sender, List<IGuildNotification> notifications, bool newest, bool pinned) : base(sender) {
            Notifications = notifications;
            ContainsNewest = newest;
            ContainsPinned = pinned;
        }

        public List<IGuildNotification> Notifications { get; private set; }

        public bool ContainsNewest { get; private set; }

        public bool ContainsPinned { get; private set; }
    }

    /// <summary>
    /// Published when guild news carries a newer timestamp; Pinned says whether the pinned list or
    /// the newest list became outdated.
    /// </summary>
    public class GuildNotificationsReadyForUpdateMessage : MessageBase
    {

        public GuildNotificationsReadyForUpdateMessage(object sender, bool pinned) : base(sender)
        {
            Pinned = pinned;
        }

        public bool Pinned { get; private set; }
    }

    /// <summary>
    /// Published when the send service call errors or completes with a false result.
    /// </summary>
    public class GuildSendUserNotificationFailedMessage : MessageBase
    {

        public GuildSendUserNotificationFailedMessage(object sender) : base(sender) { }
    }
}
