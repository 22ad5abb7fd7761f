using System;
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Park
{
    /// <summary>
    /// Asks to show the park of the user with userId, visited as type. onDone runs once the
    /// switch is over, whether it worked or not.
    /// </summary>
    public class SwitchToOtherUserParkMessage : MessageBase
    {
        public SwitchToOtherUserParkMessage(object sender, string userId, InstanceType type, Action onDone) : base(sender)
        {
            UserId = userId;
            Type = type;
            OnDone = onDone;
        }

        public string UserId { get; private set; }

        public InstanceType Type { get; private set; }

        public Action OnDone { get; private set; }
    }
}
