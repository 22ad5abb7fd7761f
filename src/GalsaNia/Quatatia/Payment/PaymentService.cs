using System.Collections.Generic;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.WebServices.DataTransfer;

namespace GalsaNia.Quatatia.Payment
{
    /// <summary>
    /// Queues calls to the remote "payment" service, which executes the commands the user pays
    /// for.
    /// </summary>
    public class PaymentService : BaseService
    {
        public readonly UpJsonCall<ExecutionBatchResult> executeBatch;

        public PaymentService(IRemoteServices remoting) : base(remoting, "payment")
        {
            executeBatch = new UpJsonCall<ExecutionBatchResult>(this, "executeBatch");
        }

        /// <summary>
        /// The server charges the price and runs the command with the transfer data.
        /// </summary>
        public void ExecuteBatch(string commandName, IBasePrice price, Dictionary<string, object> transferData)
        {
            WebMessage message = RemoteServices.CreateMessage();
            executeBatch.PrepareMessage(message, commandName, price.Amount, price.Currency, transferData);
            RemoteServices.QueueMessage(executeBatch, message);
        }
    }
}
