/*
 * Message carrying a backend GuildInfoResult along with the sender; the constructor stores it
 * unchanged.
 */
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Modules.Guild.Backend;

namespace GalsaNia.Quatatia.Modules.Guild.Messages
{
    public class GuildInfoReceivedMessage : MessageBase
    {
        public GuildInfoReceivedMessage(object sender, GuildInfoResult info) : base(sender)
        {
            Info = info;
        }

        public GuildInfoResult Info { get; private set; }
    }
}
