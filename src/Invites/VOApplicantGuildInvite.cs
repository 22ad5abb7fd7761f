using GalsaNia.Quatatia.Modules.Guild.Backend;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Guild.Invites
{
    /// <summary>
    /// An invite as the user sees it. The guild's data comes only when it was asked for, and is
    /// fetched separately while missing.
    /// </summary>
    public class VOApplicantGuildInvite
    {
        [JsonProperty("data")]
        public VOGuildInviteData Data { get; set; }

        [JsonProperty("guild")]
        public GuildInfoResult Guild { get; set; }

        public bool NeedsAdditionalData()
        {
            return Guild == null;
        }
    }
}
