using System;
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Park
{
    /// <summary>
    /// Asks to show the user's own park again. delay seconds after the switch, the window of type
    /// windowToReopen (if any) is shown again and onDone runs.
    /// </summary>
    public class SwitchToOwnParkMessage : MessageBase
    {
        public SwitchToOwnParkMessage(object sender, Action onDone, float delay, Type windowToReopen) : base(sender)
        {
            OnDone = onDone;
            Delay = delay;
            WindowToReopen = windowToReopen;
        }

        public Action OnDone { get; private set; }

        public float Delay { get; private set; }

        public Type WindowToReopen { get; private set; }
    }
}
