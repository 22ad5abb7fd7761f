using GalsaNia.Quatatia.Services;

namespace GalsaNia.Quatatia.Modules.Notifications.Messages
{
    /// <summary>
    /// A text popup that asks: yes runs yesClick, no runs noClick; either closes it.
    /// </summary>
    public class ShowTextMessageYesNo : ShowTextMessage
    {
        public ShowTextMessageYesNo(object sender, string text, string title, string icon, NotificationDelegate yesClick, NotificationDelegate noClick = null, bool closeable = false)
            : base(sender, text, title, icon, new[]
            {
                new NotificationButton(Loca.Get("alert_button_yes"), yesClick),
                new NotificationButton(Loca.Get("alert_button_no"), noClick)
            }, closeable)
        {
        }
    }
}
