using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Payment;
using Newtonsoft.Json;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Triggers.Actions
{
    /// <summary>
    /// Adds Amount of Currency to the user's balance. The server grants it on its side, so
    /// Execute only brings the local balance in step.
    /// </summary>
    public class AddCurrencyAction : IVisualizableAction
    {
        public const string TypeName = "add_currency";

        [JsonProperty("currency")]
        public Currency Currency { get; set; }

        [JsonProperty("amount")]
        public int Amount { get; set; }

        public void Execute()
        {
            var change = new BalanceChange();
            change.UpdateBalanceChange(Currency, Amount);
            ServiceLocator.Instance.GetService<IBalanceProvider>().UpdateBalance(change);
        }

        public Sprite GetIcon()
        {
            return IconUtils.GetIcon(Icons.GetIconForCurrency(Currency));
        }

        public string GetText()
        {
            return StringUtils.FormatNumber(Amount);
        }
    }
}
