/*
 * Message carrying an integer count along with the sender passed to the base message.
 */
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Guild.Messages
{
    public class GuildHistoryReceivedMessage : MessageBase
    {
        public GuildHistoryReceivedMessage(object sender, int count) : base(sender)
        {
            Count = count;
        }

        public int Count { get; private set; }
    }
}
