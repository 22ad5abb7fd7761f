using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Guild.Invites
{
    /// <summary>
    /// An invite as the guild sees it. The applicant's data comes only when it was asked for, and
    /// is fetched separately while missing.
    /// </summary>
    public class VOGuildInvite
    {
        [JsonProperty("data")]
        public VOGuildInviteData Data { get; set; }

        [JsonProperty("applicant")]
        public VOGuildApplicant Applicant { get; set; }

        public bool NeedsAdditionalData()
        {
            return Applicant == null;
        }
    }
}
