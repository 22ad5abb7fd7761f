namespace GalsaNia.Quatatia.Modules.Notifications
{
    /// <summary>
    /// A button of a popup: its label, and what a press does before the popup closes.
    /// </summary>
    public class NotificationButton
    {
        public NotificationButton(string label, NotificationDelegate onClick)
        {
            Label = label;
            OnClick = onClick;
        }

        public string Label { get; private set; }

        /// <summary>
        /// Runs with the popup when the button is pressed; null just closes the popup.
        /// </summary>
        public NotificationDelegate OnClick { get; private set; }
    }
}
