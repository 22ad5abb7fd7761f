// Stand-in for the game's server: the user's own data, other users' parks, and the templates the
// game loads at its start (guild, product, event).
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GuildServer
{
    public partial class World
    {
        private JToken user_getUser(string userId, JArray args)
        {
            return UserJson(User(userId));
        }

        // A refused name is an error whose code is the reason.
        private JToken user_changeUsername(string userId, JArray args)
        {
            string name = (Arg(args, 0) ?? string.Empty).Trim();
            string refusal = name.Length == 0 ? "name_empty"
                : name.Length > (int)Constant("max_username_length") ? "name_too_long"
                : Items("users").Any(u => (string)u["_id"] != userId && string.Equals((string)u["username"], name, System.StringComparison.OrdinalIgnoreCase)) ? "name_taken" : null;
            if (refusal != null)
            {
                throw new ServerError(refusal, "the name is refused");
            }

            JObject user = User(userId);
            user["username"] = name;
            user["username_validated"] = true;
            return UserJson(user);
        }

        private JToken park_getPark(string userId, JArray args)
        {
            JObject user = User(Arg(args, 0));
            if (user == null)
            {
                throw new ServerError("unknown_user", "no such user");
            }

            return new JObject { { "user_id", user["_id"] }, { "username", user["username"] } };
        }

        private JToken product_getProductTemplates(string userId, JArray args)
        {
            return List("product_templates");
        }

        private JToken product_getWarehouse(string userId, JArray args)
        {
            return User(userId)["warehouse"] ?? new JArray();
        }

        private JToken event_getEventTemplates(string userId, JArray args)
        {
            return List("event_templates");
        }

        private JToken guild_getGuildTemplates(string userId, JArray args)
        {
            return _state["guild_templates"];
        }

        private static JObject UserJson(JObject user)
        {
            return new JObject
            {
                { "id", user["_id"] },
                { "username", user["username"] },
                { "username_validated", user["username_validated"] },
                { "support_id", user["support_id"] },
                { "balances", user["balances"] },
                { "statistics", user["statistics"] ?? new JObject() }
            };
        }
    }
}
