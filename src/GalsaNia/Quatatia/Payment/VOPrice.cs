/*
 * A price as the server sends it in its buy options: an amount in one currency, with its JSON
 * fields mapped by the JsonProperty attributes.
 */
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Payment
{
    public class VOPrice : IPrice
    {
        public VOPrice(uint amount, Currency currency)
        {
            Amount = amount;
            Currency = currency;
        }

        [JsonProperty("amount")]
        public uint Amount { get; private set; }

        [JsonProperty("currency")]
        public Currency Currency { get; private set; }
    }
}
