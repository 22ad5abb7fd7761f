
/*
 * Reads per-currency balances and applies BalanceChange sums to them.
 */
namespace GalsaNia.Quatatia.Payment
{
    public interface IBalanceProvider
    {
        uint GetBalance(Currency currency);

        void UpdateBalance(BalanceChange change);
    }
}
