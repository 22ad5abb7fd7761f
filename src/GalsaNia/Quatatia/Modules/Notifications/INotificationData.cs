/*
 * Data a popup is shown with; Equals decides duplicate popups.
 */
namespace GalsaNia.Quatatia.Modules.Notifications
{
    public interface INotificationData
    {
        string Title { get; }

        NotificationDelegate OnClose { get; }

        bool Equals(INotificationData other);
    }
}
