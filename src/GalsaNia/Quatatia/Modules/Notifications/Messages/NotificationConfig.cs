using System;

namespace GalsaNia.Quatatia.Modules.Notifications.Messages
{
    /// <summary>
    /// What a popup is made of: its type (an AbstractNotification), its buttons and its data.
    /// </summary>
    public class NotificationConfig
    {
        public NotificationConfig(Type popupType, NotificationButton[] buttons, INotificationData data)
        {
            PopupType = popupType;
            Buttons = buttons;
            Data = data;
        }

        /// <summary>
        /// Null for a text popup, which the popup manager shows itself.
        /// </summary>
        public Type PopupType { get; private set; }

        public NotificationButton[] Buttons { get; private set; }

        public INotificationData Data { get; private set; }
    }
}
