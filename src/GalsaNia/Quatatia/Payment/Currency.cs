/*
 * The currencies that prices, balances and balance changes are kept in.
 */
namespace GalsaNia.Quatatia.Payment
{
    public enum Currency
    {
        Default,
        Premium
    }
}
