/*
 * Holds guild notification records as Newtonsoft.Json reads them, with Mongo ids and an epoch
 * creation time, plus a sticker pack template that lists sticker names. Free-form values live in
 * the Params token, and the Get methods read them from there. User messages and user stickers are
 * treated differently from all other notification types.
 */
#pragma warning disable 0649
using GalsaNia.Quatatia.Modules.Guild.Scripts;
using GalsaNia.Quatatia.Modules.Mongo;
using System;
using System.Collections.Generic;
using GalsaNia.Quatatia.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalsaNia.Quatatia.Modules.Guild.Notification
{
    public class VOGuildNotification : IGuildNotification
    {
        [JsonProperty("_id")]
        public MongoId Id { get; set; }

        /// <summary>
        /// This property has no JsonProperty attribute, so Json.NET matches it by its member name.
        /// </summary>
        public GuildNotificationType Type { get; set; }

        [JsonProperty("guild_id")]
        public MongoId GuildId { get; set; }

        [JsonProperty("created")]
        public EpochTime TimeCreated { get; set; }

        [JsonProperty("pinned")]
        public bool Pinned { get; set; }

        public string GetAvatar()
        {
            switch (Type)
            {
                // For user-authored types the avatar name comes from Params, and every other type
                // uses one fixed avatar icon.
                case GuildNotificationType.UserMessage:
                case GuildNotificationType.UserSticker:
                    return Params.Value<string>("avatar");
                default:
                    return "char_jenkins_medium";
            }
        }

        public JToken Params { get; set; }

        public string GetMessage()
        {
            switch (Type)
            {
                case GuildNotificationType.UserMessage:
                case GuildNotificationType.UserSticker:
                    // For a sticker this value is the sticker's icon name, which the row view
                    // model loads as a sprite.
                    return Params.Value<string>("message");
                default:
                    // System notifications are localized from the lowercased enum name, with the
                    // user placeholder filled from GetUserName. A member named Foo would use the
                    // key guild_not_foo.
                    return Services.Loca.Get("guild_not_" + Type.ToString().ToLower(), new[] { "user", GetUserName() });
            }
        }

        public string GetUserName()
        {
            // The indexer yields null when user_name is absent, so the method returns null instead
            // of reading a missing key.
            if (Params["user_name"] != null)
            {
                return Params.Value<string>("user_name");
            }
            return null;
        }
    }

    public class VOGuildStickerPackTemplate
    {
        [JsonProperty("_id")]
        public MongoId Id { get; set; }

        [JsonProperty("stickers")]
        public List<string> Stickers { get; set; }
    }
}
