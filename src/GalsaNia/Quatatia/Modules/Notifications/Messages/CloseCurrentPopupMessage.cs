using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Notifications.Messages
{
    /// <summary>
    /// Asks the popup manager to close the popup shown, which then shows the next one waiting.
    /// </summary>
    public class CloseCurrentPopupMessage : MessageBase
    {
        public CloseCurrentPopupMessage(object sender) : base(sender)
        {
        }
    }
}
