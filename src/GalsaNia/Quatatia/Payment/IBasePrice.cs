/*
 * An amount in one currency, which PaymentManager checks against the balance.
 */
namespace GalsaNia.Quatatia.Payment
{
    public interface IBasePrice
    {
        uint Amount { get; }

        Currency Currency { get; }
    }
}
