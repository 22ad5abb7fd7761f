using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Guild.Notification;

namespace GalsaNia.Quatatia.Modules.Guild.ManagerHelper
{
    /// <summary>
    /// The guild's message board: the newest posts, the pinned ones and the stickers to post.
    /// </summary>
    public interface IGuildNotificationManager
    {
        /// <summary>
        /// Null until the pinned posts have been fetched.
        /// </summary>
        List<IGuildNotification> PinnedNotifications { get; }

        void ShowWindow();

        void FetchGuildNotifications(bool pinnedOnly, bool forceUpdate = false);

        void SendUserNotification(string message, GuildNotificationType messageType);

        void PinNotification(string notificationId, bool pin);

        void DeleteNotification(string notificationId);

        IEnumerable<string> GetUnlockedStickers();
    }
}
