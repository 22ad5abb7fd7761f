namespace GalsaNia.Quatatia.Modules.Notifications
{
    public class BaseNotificationData : INotificationData
    {
        public string Title { get; set; }

        /// <summary>
        /// Runs when the popup is closed, with the popup.
        /// </summary>
        public NotificationDelegate OnClose { get; set; }

        public virtual WindowMode WindowMode
        {
            get { return WindowMode.ShowOverlay; }
        }

        /// <summary>
        /// A popup whose data equals that of one shown or waiting is not queued again.
        /// </summary>
        public virtual bool Equals(INotificationData other)
        {
            return ReferenceEquals(this, other);
        }
    }
}
