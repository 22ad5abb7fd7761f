using GalsaNia.Quatatia.Payment.Requests;

namespace GalsaNia.Quatatia.Payment
{
    public interface IPaymentManager
    {
        IPrice GetBuyOption(string key);

        /// <summary>
        /// False, and nothing is sent, when the balance does not cover the price; the user is told
        /// so.
        /// </summary>
        bool ExecuteRequest(IPaymentRequest request);
    }
}
