using GalsaNia.Core.Messages;

namespace Assets.Quatatia.Park.Messages
{
    /// <summary>
    /// Another park is shown; IInstanceManager.Current says which.
    /// </summary>
    public class ParkSwitchedMessage : MessageBase
    {
        public ParkSwitchedMessage(object sender) : base(sender)
        {
        }
    }
}
