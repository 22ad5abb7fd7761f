/*
 * Message carrying a guild object as its payload, together with the sender passed to the base.
 */
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Guild
{
    public class GuildCreatedMessage : MessageBase
    {
        public GuildCreatedMessage(object sender, IGuild guild) : base(sender)
        {
            Guild = guild;
        }

        public IGuild Guild { get; private set; }
    }
}
