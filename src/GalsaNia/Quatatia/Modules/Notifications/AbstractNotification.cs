using GalsaNia.Quatatia.Modules.Notifications.Messages;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Notifications
{
    /// <summary>
    /// A popup that shows data of type TData. The popup manager builds it like a window, then
    /// hands it the data (ProcessData) before Init and LateInit.
    /// </summary>
    public abstract class AbstractNotification<TData> : ViewModelBehavior, INotification where TData : INotificationData
    {
        /// <summary>
        /// Runs with this popup when it is hidden; taken from the data's OnClose.
        /// </summary>
        protected NotificationDelegate _onClose;

        public INotificationData Data { get; private set; }

        public void Show(INotificationData data)
        {
            Data = data;
            _onClose = data.OnClose;
            registerServices();
            ProcessData((TData)data);
            Activate();
        }

        public void Hide()
        {
            Deactivate();
            Object.Destroy(gameObject);
            if (_onClose != null)
            {
                _onClose(this);
            }
        }

        protected abstract void ProcessData(TData data);

        /// <summary>
        /// Closes this popup, which is the one shown, and shows the next.
        /// </summary>
        public void Close()
        {
            _bus.Publish(new CloseCurrentPopupMessage(this));
        }
    }
}
