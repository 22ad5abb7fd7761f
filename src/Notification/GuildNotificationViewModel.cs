/*
 * Renders one guild notification row. SetData stores the notification and its selection flag, then
 * redraws. A null notification hides the whole row. Otherwise a background is chosen for the
 * pinned and selected combination, and the author, local time, avatar and either a sticker image
 * or the message text are filled in. Tapping the row sends the notification up the hierarchy to
 * the window's OnNotificationSelected.
 */
#pragma warning disable 0649
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.TextPro;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Notification
{
    public class GuildNotificationViewModel : ViewModelBehavior
    {
        public GameObject Base;
        public GameObject NormalBase;
        public GameObject SelectedBase;
        public GameObject PinnedBase;
        public GameObject SelctedPinnedBase;
        public GameObject Pin;
        public KaTextGui MessageText;
        public KaTextGui UsernameText;
        public KaTextGui TimeText;
        public Image UserAvatar;
        public Image StickerImage;

        private IGuildNotification _notification;
        private bool _selected;

        public void SetData(IGuildNotification not, bool selected)
        {
            _notification = not;
            _selected = selected;
            Refresh();
        }

        private void Refresh()
        {
            if (_notification == null)
            {
                Base.SetActive(false);
                return;
            }

            Base.SetActive(true);
            // The four backgrounds map to the four pinned and selected combinations. Pinned and
            // selected uses SelctedPinnedBase, while neither uses NormalBase.
            NormalBase.SetActiveWithCheck((!_notification.Pinned) && !_selected);
            SelectedBase.SetActive((!_notification.Pinned) && _selected);
            PinnedBase.SetActive(_notification.Pinned && !_selected);
            Pin.SetActive(_notification.Pinned);
            SelctedPinnedBase.SetActive(_notification.Pinned && _selected);

            var username = _notification.GetUserName();
            // Only user-authored notifications show the author's name. All others show a localized
            // system label, and both are prefixed with a dash.
            UsernameText.text = "- " + ((_notification.Type == GuildNotificationType.UserMessage || _notification.Type == GuildNotificationType.UserSticker) ? username : Services.Loca.Get("guild_notification_user_system"));
            // TimeCreated is converted to local time before it is formatted.
            TimeText.text = DateUtils.MessageDateString(_notification.TimeCreated.DateTime.ToLocalTime());
            UserAvatar.sprite = IconUtils.GetIcon(_notification.GetAvatar());

            if (_notification.Type == GuildNotificationType.UserSticker)
            {
                StickerImage.gameObject.SetActive(true);
                MessageText.gameObject.SetActive(false);
                // For stickers the message is the icon name, so it is loaded as a sprite instead
                // of being shown as text.
                StickerImage.sprite = IconUtils.GetIcon(_notification.GetMessage());
            }
            else
            {
                StickerImage.gameObject.SetActive(false);
                MessageText.gameObject.SetActive(true);
                MessageText.text = _notification.GetMessage();
            }

            // Rebuilds this row's layout at once so its size matches the new content within the
            // same frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform as RectTransform);
        }

        public void OnSelected()
        {
            // Unity calls OnNotificationSelected on the components of this object and its parents,
            // which is how the window learns of the tap.
            SendMessageUpwards("OnNotificationSelected", _notification);
        }
    }
}
