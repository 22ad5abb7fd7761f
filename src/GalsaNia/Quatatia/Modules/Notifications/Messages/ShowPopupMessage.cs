using System;
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Notifications.Messages
{
    /// <summary>
    /// Asks the popup manager to show a popup, or to queue it while another is shown.
    /// </summary>
    public class ShowPopupMessage : MessageBase
    {
        public ShowPopupMessage(object sender, NotificationConfig config) : base(sender)
        {
            Config = config;
        }

        public ShowPopupMessage(object sender, Type popupType, NotificationButton[] buttons, INotificationData data)
            : this(sender, new NotificationConfig(popupType, buttons, data))
        {
        }

        public NotificationConfig Config { get; private set; }
    }
}
