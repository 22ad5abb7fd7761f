/*
 * Base for payment requests. It holds the price and batch type, and fixes the order of Execute:
 * ExecuteCommand runs first, then AddTransferData fills a fresh dictionary. Subclasses override
 * those hooks and ActionDone or ActionFailed, all of which do nothing by default.
 */
using System.Collections.Generic;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.WebServices.DataTransfer;

namespace GalsaNia.Quatatia.Payment.Requests
{
    public abstract class BasePaymentRequest<T> : IPaymentRequest where T : BasePaymentRequest<T>
    {
        protected IBasePrice _selectedPrice;
        protected BatchType _batchType;
        protected IMessageBus _messageBus;

        protected BasePaymentRequest(IBasePrice price)
        {
            _selectedPrice = price;
            // The message bus comes from the global service locator at construction, so it must be
            // registered before any request is created.
            _messageBus = ServiceLocator.Instance.GetService<IMessageBus>();
        }

        public IBasePrice Price { get { return _selectedPrice; } }

        public BatchType BatchType { get { return _batchType; } }

        public abstract string CommandName { get; }

        /// <summary>
        /// Asks the user first; okClick runs when the user confirms.
        /// </summary>
        public void ShowConfirmationPopup(string title, string text, NotificationDelegate okClick)
        {
            _messageBus.Publish(new ShowTextMessageYesNo(this, text, title, "icon_attention", okClick));
        }

        public Dictionary<string, object> Execute()
        {
            // The local effect runs before the data is gathered, so AddTransferData can read what
            // ExecuteCommand changed.
            ExecuteCommand();
            var data = new Dictionary<string, object>();
            AddTransferData(data);
            return data;
        }

        public virtual void ActionDone(ExecutionBatchResult result)
        {
        }

        public virtual void ActionFailed(ExecutionBatchResult result)
        {
        }

        protected virtual void ExecuteCommand()
        {
        }

        protected virtual void AddTransferData(Dictionary<string, object> data)
        {
        }
    }
}
