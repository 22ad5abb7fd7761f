namespace GalsaNia.Quatatia.Modules.Notifications
{
    public class StandardNotificationData : BaseNotificationData
    {
        public StandardNotificationData(bool closeable)
        {
            Closeable = closeable;
        }

        /// <summary>
        /// Whether the popup has a button that closes it.
        /// </summary>
        public bool Closeable { get; private set; }

        public string Content { get; set; }
    }
}
