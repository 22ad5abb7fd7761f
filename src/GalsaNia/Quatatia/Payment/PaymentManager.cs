using System.Collections.Generic;
using GalsaNia.Core.Messages;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.Modules.Templates;
using GalsaNia.Quatatia.Payment.Requests;
using GalsaNia.Quatatia.Services;
using GalsaNia.Quatatia.WebServices.DataTransfer;
using Newtonsoft.Json.Linq;

namespace GalsaNia.Quatatia.Payment
{
    /// <summary>
    /// Charges for requests and has the server execute them. The price is taken from the balance
    /// at once; the request learns from ActionDone or ActionFailed what the server made of it. A
    /// balance too short for the price is told to the user.
    /// </summary>
    public class PaymentManager : IPaymentManager, ITemplateRequester
    {
        private readonly PaymentService _service;
        private readonly IBalanceProvider _balanceProvider;
        private readonly IMessageBus _bus;

        /// <summary>
        /// The requests sent and not yet answered; the server replies in the order of the calls.
        /// </summary>
        private readonly Queue<IPaymentRequest> _pendingRequests = new Queue<IPaymentRequest>();

        private Dictionary<string, VOPrice> _buyOptions = new Dictionary<string, VOPrice>();

        public PaymentManager(PaymentService service, IBalanceProvider balanceProvider, IMessageBus messageBus)
        {
            _service = service;
            _balanceProvider = balanceProvider;
            _bus = messageBus;
            _service.executeBatch.OnComplete += ExecuteBatchOnComplete;
            _service.executeBatch.OnError += ExecuteBatchOnError;
        }

        /// <summary>
        /// Throws for a key the server does not offer.
        /// </summary>
        public IPrice GetBuyOption(string key)
        {
            return _buyOptions[key];
        }

        public bool ExecuteRequest(IPaymentRequest request)
        {
            IBasePrice price = request.Price;
            if (_balanceProvider.GetBalance(price.Currency) < price.Amount)
            {
                string currency = Loca.Get("currency_" + price.Currency.ToString().ToLower());
                _bus.Publish(new ShowTextMessage(this, Loca.Get("popup_not_enough_currency_text", "currency", currency), Loca.Get("popup_not_enough_currency_title", "currency", currency), "icon_attention"));
                return false;
            }

            var change = new BalanceChange();
            change.UpdateBalanceChange(price.Currency, -(int)price.Amount);
            _balanceProvider.UpdateBalance(change);

            Dictionary<string, object> transferData = request.Execute();
            _pendingRequests.Enqueue(request);
            _service.ExecuteBatch(request.CommandName, price, transferData);
            return true;
        }

        public ITemplateRequest GetRequest()
        {
            return new TemplateRequest<Dictionary<string, VOPrice>>(OnBuyOptionsReceived, "payment", "getBuyOptions");
        }

        private void OnBuyOptionsReceived(Dictionary<string, VOPrice> result, bool loadedFromCache)
        {
            _buyOptions = result;
        }

        private void ExecuteBatchOnComplete(ExecutionBatchResult result)
        {
            IPaymentRequest request = _pendingRequests.Dequeue();
            if (result.success)
            {
                request.ActionDone(result);
            }
            else
            {
                request.ActionFailed(result);
            }
        }

        /// <summary>
        /// A call that did not reach the server, or whose reply could not be read, fails with the
        /// error code as its reason.
        /// </summary>
        private void ExecuteBatchOnError(WebError error)
        {
            IPaymentRequest request = _pendingRequests.Dequeue();
            request.ActionFailed(new ExecutionBatchResult { success = false, data = new JObject { { "reason", error.code } } });
        }
    }
}
