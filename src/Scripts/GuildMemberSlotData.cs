/*
 * One member slot: its member, if any, and locked flag.
 */
namespace GalsaNia.Quatatia.Modules.Guild.Scripts {
    public class GuildMemberSlotData {
        public IGuildMember Member { get; set; }
        public bool Locked { get; set; }
    }
}
