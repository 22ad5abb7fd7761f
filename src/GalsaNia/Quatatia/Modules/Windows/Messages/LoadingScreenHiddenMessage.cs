using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Windows.Messages
{
    /// <summary>
    /// Sent by the loading screen once it is hidden.
    /// </summary>
    public class LoadingScreenHiddenMessage : MessageBase
    {
        public LoadingScreenHiddenMessage(object sender) : base(sender)
        {
        }
    }
}
