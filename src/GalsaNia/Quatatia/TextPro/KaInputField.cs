using UnityEngine.UI;

namespace GalsaNia.Quatatia.TextPro
{
    /// <summary>
    /// The game's input field. What is typed is held and shown by its text component.
    /// </summary>
    public class KaInputField : Selectable
    {
        public KaTextGui textComponent;

        /// <summary>
        /// Zero means no limit.
        /// </summary>
        public int characterLimit { get; set; }

        /// <summary>
        /// Text set here, as typed text would be, is cut to characterLimit.
        /// </summary>
        public string text
        {
            get { return textComponent.text; }
            set
            {
                string typed = value ?? string.Empty;
                if (characterLimit > 0 && typed.Length > characterLimit)
                {
                    typed = typed.Substring(0, characterLimit);
                }
                textComponent.text = typed;
            }
        }
    }
}
