/*
 * Callback run with the popup it concerns, on close or press.
 */
namespace GalsaNia.Quatatia.Modules.Notifications
{
    public delegate void NotificationDelegate(INotification notification);
}
