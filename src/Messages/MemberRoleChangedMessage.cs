/*
 * Success is true after the local role update and false after a service error; the role popup
 * closes either way.
 */
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Guild.Messages
{
    public class MemberRoleChangedMessage : MessageBase
    {
        public MemberRoleChangedMessage(object sender, bool success) : base(sender)
        {
            Success = success;
        }

        public bool Success { get; private set; }
    }
}
