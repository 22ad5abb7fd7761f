using System.Linq;
using GalsaNia.Quatatia.Helper;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Notifications
{
    /// <summary>
    /// The popup of a ShowTextMessage: title, text, icon and one button per NotificationButton.
    /// </summary>
    public class TextNotification : AbstractNotification<StandardNotificationData>
    {
        public Text Title;
        public Text Content;
        public Image Icon;
        public GameObject ButtonList;
        public GameObject CloseButton;

        private NotificationButton[] _buttons;

        /// <summary>
        /// Set by the popup manager before the popup is shown.
        /// </summary>
        public void SetButtons(string icon, NotificationButton[] buttons)
        {
            Icon.sprite = IconUtils.GetIcon(icon);
            _buttons = buttons;
            foreach (NotificationButton button in buttons)
            {
                var buttonObject = new GameObject(button.Label, typeof(RectTransform), typeof(Button));
                buttonObject.transform.SetParent(ButtonList.transform);
                buttonObject.AddComponent<Text>().text = button.Label;
            }
        }

        protected override void ProcessData(StandardNotificationData data)
        {
            Title.text = data.Title;
            Content.text = data.Content;
            CloseButton.SetActive(data.Closeable);
        }

        /// <summary>
        /// Runs the button labelled label, then closes the popup.
        /// </summary>
        public void Press(string label)
        {
            NotificationButton button = _buttons.FirstOrDefault(b => b.Label == label);
            if (button == null)
            {
                throw new System.ArgumentException("the popup has no button " + label);
            }

            if (button.OnClick != null)
            {
                button.OnClick(this);
            }

            Close();
        }
    }
}
