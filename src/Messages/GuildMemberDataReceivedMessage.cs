/*
 * Published by GuildMemberManager after a server fetch and also when cached member data is still
 * current; carries only the sender.
 */
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Guild.Messages
{
    public class GuildMemberDataReceivedMessage : MessageBase
    {
        public GuildMemberDataReceivedMessage(object sender) : base(sender)
        {
        }
    }
}
