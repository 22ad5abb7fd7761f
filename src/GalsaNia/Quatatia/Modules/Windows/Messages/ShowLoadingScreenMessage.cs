using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Windows.Messages
{
    /// <summary>
    /// Asks the loading screen to show, with text. UserName names the user whose park is being
    /// loaded, when it is not the player's own.
    /// </summary>
    public class ShowLoadingScreenMessage : MessageBase
    {
        public ShowLoadingScreenMessage(string text, object sender) : base(sender)
        {
            Text = text;
        }

        public string Text { get; private set; }

        public string UserName { get; set; }
    }
}
