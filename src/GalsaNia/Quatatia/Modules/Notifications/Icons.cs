using GalsaNia.Quatatia.Payment;

namespace GalsaNia.Quatatia.Modules.Notifications
{
    public static class Icons
    {
        /// <summary>
        /// The icon name of a currency, e.g. "icon_currency_premium".
        /// </summary>
        public static string GetIconForCurrency(Currency currency)
        {
            return "icon_currency_" + currency.ToString().ToLowerInvariant();
        }
    }
}
