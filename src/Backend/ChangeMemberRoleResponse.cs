using GalsaNia.Quatatia.Modules.Mongo;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Guild.Backend
{
    /// <summary>
    /// The member whose role changed, and the role the member has now.
    /// </summary>
    public class ChangeMemberRoleResponse
    {
        [JsonProperty("member_id")]
        public MongoId MemberId { get; set; }

        [JsonProperty("role")]
        public GuildMemberRole Role { get; set; }
    }
}
