/*
 * Message carrying a text reason string, together with the sender passed to the base message.
 */
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Guild
{
    public class GuildCreationFailedMessage : MessageBase
    {
        public GuildCreationFailedMessage(object sender, string reason) : base(sender)
        {
            Reason = reason;
        }

        public string Reason { get; private set; }
    }
}
