// Stand-in for the game's server: the buy options and the payment batches — commands the user pays
// for, executed with their transfer data (createGuild, donate, exchange, donateToContest).
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace GuildServer
{
    public partial class World
    {
        private JToken payment_getBuyOptions(string userId, JArray args)
        {
            return _state["buy_options"];
        }

        // Args: command name, price amount, price currency, transfer data. The command named
        // Command_name charges what it needs itself and answers its data, or a failure with a reason;
        // nothing is charged on a failure.
        private JToken payment_executeBatch(string userId, JArray args)
        {
            MethodInfo command = GetType().GetMethod("Command_" + Arg(args, 0), BindingFlags.Instance | BindingFlags.NonPublic);
            if (command == null)
            {
                return new JObject { { "success", false }, { "data", Failure("unknown_command") } };
            }

            var data = (JObject)(args.Count > 3 && args[3] is JObject ? args[3] : new JObject());
            data["price_amount"] = args.Count > 1 ? args[1] : 0;
            data["price_currency"] = args.Count > 2 ? args[2] : 0;
            JObject result;
            try
            {
                result = (JObject)command.Invoke(this, new object[] { userId, data });
            }
            catch (TargetInvocationException e) when (e.InnerException is ServerError)
            {
                result = Failure(((ServerError)e.InnerException).Code);
            }

            return new JObject { { "success", result["reason"] == null }, { "data", result } };
        }

        // Premium paid at the price, default_amount granted at default_to_premium_factor default per
        // premium. The client sends one with every donation of default currency, also for no premium.
        private JObject Command_exchange(string userId, JObject data)
        {
            long premium = (long)data["price_amount"];
            long amount = (long)data["default_amount"];
            if (CurrencyName(data["price_currency"]) != "premium" || premium < 0)
            {
                return Failure("wrong_currency");
            }

            if (amount != premium * (long)Constant("default_to_premium_factor"))
            {
                return Failure("wrong_amount");
            }

            JObject user = User(userId);
            if (!Charge(user, "premium", premium))
            {
                return Failure("not_enough_currency");
            }

            Charge(user, "default", -amount);
            return new JObject { { "balances", user["balances"] } };
        }

        private static JObject Failure(string reason)
        {
            return new JObject { { "reason", reason } };
        }

        // Takes amount (a negative amount gives) of the currency from the user's balance; false and
        // nothing taken when the balance is short.
        private static bool Charge(JObject user, string currency, long amount)
        {
            long balance = (long)(user["balances"][currency] ?? 0);
            if (balance < amount)
            {
                return false;
            }

            user["balances"][currency] = balance - amount;
            return true;
        }

        // The client sends a currency as its number (0 default, 1 premium) or its name.
        private static string CurrencyName(JToken currency)
        {
            if (currency == null || currency.Type == JTokenType.Null)
            {
                return "default";
            }

            if (currency.Type == JTokenType.Integer)
            {
                return (int)currency == 1 ? "premium" : "default";
            }

            return ((string)currency).ToLowerInvariant();
        }
    }
}
