using System.Collections.Generic;
using GalsaNia.Quatatia.WebServices.DataTransfer;

namespace GalsaNia.Quatatia.Payment.Requests
{
    /// <summary>
    /// A request the payment manager charges for and sends to the server as a command.
    /// </summary>
    public interface IPaymentRequest
    {
        IBasePrice Price { get; }

        BatchType BatchType { get; }

        string CommandName { get; }

        /// <summary>
        /// Runs the request's local effect, then gives the data that goes to the server.
        /// </summary>
        Dictionary<string, object> Execute();

        void ActionDone(ExecutionBatchResult result);

        void ActionFailed(ExecutionBatchResult result);
    }
}
