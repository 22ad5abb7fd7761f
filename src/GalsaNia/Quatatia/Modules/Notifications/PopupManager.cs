using System.Collections.Generic;
using System.Linq;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Notifications
{
    /// <summary>
    /// Shows one popup at a time; the others wait in the order they were asked for. A popup whose
    /// data equals that of one shown or waiting is not queued again.
    /// </summary>
    public class PopupManager : ViewModelBehavior
    {
        private readonly List<ShowPopupMessage> _waiting = new List<ShowPopupMessage>();
        private INotification _current;

        /// <summary>
        /// The popup shown, or null.
        /// </summary>
        public Component Current
        {
            get { return _current as Component; }
        }

        protected override void Init()
        {
            base.Init();
            AddSubscribtionForCleanup(_bus.Subscribe<ShowPopupMessage>(OnShowPopup));
            AddSubscribtionForCleanup(_bus.Subscribe<CloseCurrentPopupMessage>(OnCloseCurrentPopup));
        }

        /// <summary>
        /// Presses the button labelled label of the shown text popup.
        /// </summary>
        public void Press(string label)
        {
            var popup = _current as TextNotification;
            if (popup == null)
            {
                throw new System.InvalidOperationException("no text popup is shown");
            }

            popup.Press(label);
        }

        private void OnShowPopup(ShowPopupMessage msg)
        {
            INotificationData data = msg.Config.Data;
            if ((_current != null && _current.Data.Equals(data)) || _waiting.Any(w => w.Config.Data.Equals(data)))
            {
                return;
            }

            _waiting.Add(msg);
            ShowNext();
        }

        private void OnCloseCurrentPopup(CloseCurrentPopupMessage msg)
        {
            if (_current == null)
            {
                return;
            }

            INotification closing = _current;
            _current = null;
            closing.Hide();
            ShowNext();
        }

        private void ShowNext()
        {
            if (_current != null || _waiting.Count == 0)
            {
                return;
            }

            ShowPopupMessage msg = _waiting[0];
            _waiting.RemoveAt(0);
            var popup = (INotification)Prefabs.Build(msg.Config.PopupType ?? typeof(TextNotification), transform);
            var textMessage = msg as ShowTextMessage;
            if (textMessage != null)
            {
                ((TextNotification)popup).SetButtons(textMessage.Icon, msg.Config.Buttons);
            }

            _current = popup;
            popup.Show(msg.Config.Data);
        }
    }
}
