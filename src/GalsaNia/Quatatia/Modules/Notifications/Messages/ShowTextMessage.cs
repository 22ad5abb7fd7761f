using GalsaNia.Quatatia.Services;

namespace GalsaNia.Quatatia.Modules.Notifications.Messages
{
    /// <summary>
    /// A popup with a title, a text and an icon, closed by its buttons. Without buttons it gets
    /// one OK button. onClose runs when it closes.
    /// </summary>
    public class ShowTextMessage : ShowPopupMessage
    {
        public ShowTextMessage(object sender, string text, string title, string icon, NotificationButton[] buttons = null, bool closeable = false, NotificationDelegate onClose = null)
            : base(sender, null, buttons == null || buttons.Length == 0 ? new[] { new NotificationButton(Loca.Get("alert_button_ok"), null) } : buttons,
                new StandardNotificationData(closeable) { Title = title, Content = text, OnClose = onClose })
        {
            Text = text;
            Title = title;
            Icon = icon;
        }

        public string Text { get; private set; }

        public string Title { get; private set; }

        public string Icon { get; private set; }
    }
}
