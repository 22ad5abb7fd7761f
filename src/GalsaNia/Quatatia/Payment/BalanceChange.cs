/*
 * Collects net signed amounts per currency, which BalanceProvider.UpdateBalance then applies to
 * the user's balances.
 */
using System.Collections.Generic;

namespace GalsaNia.Quatatia.Payment
{
    /// <summary>
    /// Amounts to add to the balances, by currency.
    /// </summary>
    public class BalanceChange
    {
        private readonly Dictionary<Currency, int> _changes = new Dictionary<Currency, int>();

        public IDictionary<Currency, int> Changes { get { return _changes; } }

        public void UpdateBalanceChange(Currency currency, int amount)
        {
            int current;
            // A currency not yet present leaves current at 0, so adding 5 and then -3 stores 2.
            _changes.TryGetValue(currency, out current);
            _changes[currency] = current + amount;
        }
    }
}
