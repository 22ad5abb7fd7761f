using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Guild.Invites
{
    /// <summary>
    /// The user an invite of the guild is about, as the guild's officers see them.
    /// </summary>
    public class VOGuildApplicant
    {
        [JsonProperty("user_name")]
        public string Username { get; set; }

        [JsonProperty("avatar_id")]
        public string AvatarId { get; set; }

        [JsonProperty("level")]
        public int Level { get; set; }
    }
}
