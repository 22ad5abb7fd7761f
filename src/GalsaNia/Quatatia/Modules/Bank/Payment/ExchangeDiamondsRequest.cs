using System.Collections.Generic;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Payment;
using GalsaNia.Quatatia.Payment.Requests;
using GalsaNia.Quatatia.Services;
using GalsaNia.Quatatia.WebServices.DataTransfer;

namespace GalsaNia.Quatatia.Modules.Bank.Payment
{
    /// <summary>
    /// Exchanges the premium currency of the price into default currency, at
    /// default_to_premium_factor default per premium.
    /// </summary>
    public class ExchangeDiamondsRequest : BasePaymentRequest<ExchangeDiamondsRequest>
    {
        private readonly int _defaultAmount;

        public ExchangeDiamondsRequest(IBasePrice price) : base(price)
        {
            _batchType = BatchType.Instant;
            _defaultAmount = (int)(price.Amount * ServiceLocator.Instance.GetService<IGameConstants>().GetNumber("default_to_premium_factor"));
        }

        public override string CommandName
        {
            get { return "exchange"; }
        }

        /// <summary>
        /// The default currency is there at once, so that a donation sent right after can use it.
        /// </summary>
        protected override void ExecuteCommand()
        {
            base.ExecuteCommand();
            var change = new BalanceChange();
            change.UpdateBalanceChange(Currency.Default, _defaultAmount);
            ServiceLocator.Instance.GetService<IBalanceProvider>().UpdateBalance(change);
        }

        protected override void AddTransferData(Dictionary<string, object> data)
        {
            base.AddTransferData(data);
            data.Add("default_amount", _defaultAmount);
        }

        /// <summary>
        /// The premium currency comes back and the default currency goes again.
        /// </summary>
        public override void ActionFailed(ExecutionBatchResult result)
        {
            var change = new BalanceChange();
            change.UpdateBalanceChange(_selectedPrice.Currency, (int)_selectedPrice.Amount);
            change.UpdateBalanceChange(Currency.Default, -_defaultAmount);
            ServiceLocator.Instance.GetService<IBalanceProvider>().UpdateBalance(change);
        }
    }
}
