/*
 * Carries only its sender; its type alone is the signal to subscribers.
 */
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Guild.Messages
{
    public class GuildLeftMessage : MessageBase
    {
        public GuildLeftMessage(object sender) : base(sender)
        {
        }
    }
}
