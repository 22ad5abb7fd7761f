using System;
using System.Collections.Generic;
using GalsaNia.Quatatia.User;

namespace GalsaNia.Quatatia.Payment
{
    /// <summary>
    /// The balances of the user's data: as the server sent them, with the changes made since.
    /// </summary>
    public class BalanceProvider : IBalanceProvider
    {
        private readonly IUserManager _userManager;

        public BalanceProvider(IUserManager userManager)
        {
            _userManager = userManager;
        }

        public uint GetBalance(Currency currency)
        {
            uint balance;
            Dictionary<Currency, uint> balances = _userManager.User.Balances;
            return balances != null && balances.TryGetValue(currency, out balance) ? balance : 0;
        }

        /// <summary>
        /// A balance does not go below zero.
        /// </summary>
        public void UpdateBalance(BalanceChange change)
        {
            VOUser user = _userManager.User;
            if (user.Balances == null)
            {
                user.Balances = new Dictionary<Currency, uint>();
            }

            foreach (KeyValuePair<Currency, int> entry in change.Changes)
            {
                user.Balances[entry.Key] = (uint)Math.Max(0L, GetBalance(entry.Key) + (long)entry.Value);
            }
        }
    }
}
