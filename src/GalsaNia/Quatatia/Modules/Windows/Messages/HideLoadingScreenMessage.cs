using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Windows.Messages
{
    /// <summary>
    /// Asks the loading screen to hide.
    /// </summary>
    public class HideLoadingScreenMessage : MessageBase
    {
        public HideLoadingScreenMessage(object sender) : base(sender)
        {
        }
    }
}
