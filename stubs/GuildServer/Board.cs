// Stand-in for the game's server: the guild's message board — members' posts and stickers, the
// system notifications, pinning and deleting.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GuildServer
{
    public partial class World
    {
        private const int UserMessage = 0, UserSticker = 1;

        // Args: guild id, pinned only. Either the newest page of the board or all pinned posts.
        private JToken guild_getNotificationsForGuild(string userId, JArray args)
        {
            RequireMember(userId, Arg(args, 0));
            bool pinned = (bool)args[1];
            var posts = Items("notifications").Where(n => (string)n["guild_id"] == Arg(args, 0)).OrderByDescending(n => (long)n["created"]);
            var page = pinned ? posts.Where(n => (bool)n["pinned"]) : posts.Take((int)Constant("guild_notification_page_size"));
            return new JObject { { "pinned", pinned }, { "notifications", new JArray(page) } };
        }

        // Args: guild id, text (or sticker name), type. False for an empty or too long text, a type
        // members do not write, or a sticker of no pack the guild has unlocked.
        private JToken guild_sendUserNotification(string userId, JArray args)
        {
            RequireMember(userId, Arg(args, 0));
            JObject guild = Guild(Arg(args, 0));
            string text = Arg(args, 1) ?? string.Empty;
            int type = (int)args[2];
            bool valid = type == UserMessage
                ? text.Trim().Length > 0 && text.Length <= (int)Constant("guild_notification_max_length")
                : type == UserSticker && guild["unlocked_stickers"].Values<string>().SelectMany(Stickers).Contains(text);
            if (!valid)
            {
                return false;
            }

            Notify(guild, type, userId, new JObject { { "message", text }, { "avatar", User(userId)["avatar_id"] }, { "user_id", userId } });
            return true;
        }

        // Args: notification id, pin. Officers and above; at most guild_notification_max_pinned posts
        // are pinned.
        private JToken guild_pinNotification(string userId, JArray args)
        {
            JObject post = Find("notifications", Arg(args, 0));
            bool pin = (bool)args[1];
            string refusal = post == null ? "unknown_notification" : Refusal(userId, (string)post["guild_id"], Officer);
            if (refusal == null && pin && !(bool)post["pinned"]
                && Items("notifications").Count(n => (string)n["guild_id"] == (string)post["guild_id"] && (bool)n["pinned"]) >= (int)Constant("guild_notification_max_pinned"))
            {
                refusal = "max_pinned";
            }

            if (refusal != null)
            {
                return refusal;
            }

            post["pinned"] = pin;
            Touch(Guild((string)post["guild_id"]), "last_notifications_update", "last_pinned_notifications_update");
            return "success";
        }

        // The author of a post, or an officer and above, deletes it.
        private JToken guild_deleteNotification(string userId, JArray args)
        {
            JObject post = Find("notifications", Arg(args, 0));
            bool author = post != null && (string)post["params"]["user_id"] == userId && (int)post["type"] <= UserSticker;
            string refusal = post == null ? "unknown_notification" : Refusal(userId, (string)post["guild_id"], author ? Member : Officer);
            if (refusal != null)
            {
                return refusal;
            }

            post.Remove();
            Touch(Guild((string)post["guild_id"]), (bool)post["pinned"] ? new[] { "last_notifications_update", "last_pinned_notifications_update" } : new[] { "last_notifications_update" });
            return "success";
        }

        private IEnumerable<string> Stickers(string pack)
        {
            JToken template = _state["guild_templates"]["sticker_templates"].FirstOrDefault(t => (string)t["_id"] == pack);
            return template == null ? Enumerable.Empty<string>() : template["stickers"].Values<string>();
        }
    }
}
