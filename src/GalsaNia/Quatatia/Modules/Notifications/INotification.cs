namespace GalsaNia.Quatatia.Modules.Notifications
{
    /// <summary>
    /// A popup as the popup manager sees it.
    /// </summary>
    public interface INotification
    {
        INotificationData Data { get; }

        /// <summary>
        /// Hands the popup its data and shows it.
        /// </summary>
        void Show(INotificationData data);

        /// <summary>
        /// Ends the popup: it is deactivated and destroyed, then its OnClose runs with it.
        /// </summary>
        void Hide();
    }
}
