/*
 * Runs the guild message board. Init subscribes to the fetch, failure and update-ready messages,
 * creates the list providers once and requests the notifications. Fetch results that carry the
 * newest posts are sorted, drawn row by row through UpdateNotification and, after the first one,
 * scrolled to the bottom. Rows report taps through OnNotificationSelected, which stores the
 * selection, enables or disables the pin and delete buttons and redraws the list. Sending text or
 * stickers, pinning and deleting are passed to the guild's notification manager.
 */
#pragma warning disable 0649
using System.Linq;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Messages;
using GalsaNia.Quatatia.Modules.Guild.Scripts;
using GalsaNia.Quatatia.Modules.Windows;
using GalsaNia.Quatatia.Payment;
using GalsaNia.Quatatia.TextPro;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Notification
{
    /// <summary>
    /// Guild message board. The WaitingForServer spinner is shown for every request and is hidden
    /// when a fetch result that contains the newest posts arrives, or when a fetch or a post fails.
    /// </summary>
    public class GuildNotificationWindow : GuildBaseWindow
    {
        public ListConfig NotificationList;
        public KaInputField UserMessageField;
        public GameObject WaitingForServer;
        public Button PinMessage;
        public Button DeleteMessage;
        public ScrollRect MessageScrollRect;

        [Header("Sticker")] public SwipeListConfig StickerList;
        public GameObject StickerSelectionBase;

        private ListProvider<IGuildNotification, GuildNotificationViewModel> _notificationListProvider;
        private SwipeListContentProvider<GuildStickerSelectionViewModel, string> _stickerListProvider;
        private IGuildManager _guildManager;
        private IGuildNotification _selectedNotification;
        /// <summary>
        /// True until the first result with the newest posts arrives, so that first result skips
        /// the scroll animation.
        /// </summary>
        private bool _firstUpdate;

        /// <summary>
        /// Keeps the last sorted list so a selection change can redraw the rows without a new
        /// fetch.
        /// </summary>
        private System.Collections.Generic.IEnumerable<IGuildNotification> _sortedNotifications;

        protected override void Init()
        {
            base.Init();

            AddSubscribtionForCleanup(_bus.Subscribe<GuildNotificationsFetchedMessage>(OnNotificationsFetched));
            AddSubscribtionForCleanup(_bus.Subscribe<FetchGuildNotificationsFailedMessage>(OnNotificationFetchFailed));
            AddSubscribtionForCleanup(_bus.Subscribe<GuildSendUserNotificationFailedMessage>(OnSendUserNotificationFailed));
            AddSubscribtionForCleanup(_bus.Subscribe<GuildNotificationsReadyForUpdateMessage>(OnReadyForUpdate));

            // Each provider is created only while it is null, so a repeated Init reuses the
            // existing ones.
            if (_notificationListProvider == null && NotificationList != null)
            {
                _notificationListProvider = new ListProvider<IGuildNotification, GuildNotificationViewModel>(NotificationList)
                {
                    UpdateDelegate = UpdateNotification
                };
            }

            if (_stickerListProvider == null && StickerList != null)
            {
                _stickerListProvider = new SwipeListContentProvider<GuildStickerSelectionViewModel, string>(StickerList)
                {
                    UpdateDelegate = UpdateSticker,
                    ResetDelegate = ResetSticker,
                };
            }

            _firstUpdate = true;
            WaitingForServer.SetActive(true);
            // Two fetches are requested that differ only in the first argument. The refetch in
            // OnReadyForUpdate passes false for it.
            _guildManager.GetNotificationManager().FetchGuildNotifications(true, false);
            _guildManager.GetNotificationManager().FetchGuildNotifications(false, false);

            // Limits a typed message to 1024 characters.
            UserMessageField.characterLimit = 1024; 
        }

        protected override void registerServices()
        {
            base.registerServices();
            _guildManager = _serviceLocator.GetService<IGuildManager>();
        }

        private void OnNotificationsFetched(GuildNotificationsFetchedMessage msg)
        {
            // Results without the newest posts leave the list, the selection and the spinner
            // unchanged.
            if (!msg.ContainsNewest)
            {
                return;
            }

            // Clears the selection so the pin and delete buttons are disabled before the new data
            // is shown.
            OnNotificationSelected(null);

            // Pinned posts come first because true sorts above false when descending, and then
            // posts run oldest first. A pinned post at time 5 and unpinned posts at 3 and 1 give
            // the order 5, 1, 3.
            _sortedNotifications = msg.Notifications.OrderByDescending(m => m.Pinned).ThenBy(m => m.TimeCreated.ToLong());

            _notificationListProvider.UpdateData(_sortedNotifications);
            
            WaitingForServer.SetActive(false);
            // After the first load, each newest-posts update scrolls to the bottom, where the
            // latest unpinned posts sit.
            if (!_firstUpdate)
            {
                StartCoroutine(LateMessageUpdate());
            }
            else
            {
                _firstUpdate = false;
            }
        }

        private System.Collections.IEnumerator LateMessageUpdate()
        {
            // Waits one frame so the list has laid out the new rows before the scroll position is
            // read.
            yield return null;
            // Tweens the normalized position from its current value to 0, the bottom, over 0.375
            // seconds with a spring ease.
            LeanTween.value(MessageScrollRect.gameObject, delegate (float pos)
            {
                MessageScrollRect.verticalNormalizedPosition = pos;
            }, MessageScrollRect.verticalNormalizedPosition, 0, 0.375f).setEase(LeanTweenType.easeSpring);
        }

        private void OnNotificationFetchFailed(FetchGuildNotificationsFailedMessage msg)
        {
            WaitingForServer.SetActive(false);
            _bus.Publish(new Modules.Notifications.Messages.ShowTextMessage(this,
                            Services.Loca.Get("popup_fetch_guild_notification_failed_text"),
                            Services.Loca.Get("popup_fetch_guild_notification_failed_title"),
                            "icon_attention"));
        }

        private void OnSendUserNotificationFailed(GuildSendUserNotificationFailedMessage msg)
        {
            WaitingForServer.SetActive(false);
            _bus.Publish(new Modules.Notifications.Messages.ShowTextMessage(this,
                            Services.Loca.Get("popup_send_guild_notification_failed_text"),
                            Services.Loca.Get("popup_send_guild_notification_failed_title"),
                            "icon_attention"));
        }

        private void UpdateNotification(GuildNotificationViewModel model, IGuildNotification data)
        {
            // A row shows as selected when its id matches the selected notification's id. Nothing
            // is selected while either of them is null.
            model.SetData(data, (_selectedNotification != null) && (data != null) && (_selectedNotification.Id == (string)data.Id));
        }

        private void OnReadyForUpdate(GuildNotificationsReadyForUpdateMessage msg)
        {
            // Only non-pinned update notices trigger a refetch.
            if (!msg.Pinned)
            {
                _guildManager.GetNotificationManager().FetchGuildNotifications(false, false);
            }
        }

        #region UI Callbacks

        public void SendNotificationClicked()
        {
            // Empty text sends nothing. Otherwise the field is cleared at once and the spinner
            // waits for a newest-posts result or the send failure.
            if (!string.IsNullOrEmpty(UserMessageField.text))
            {
                _guildManager.GetNotificationManager().SendUserNotification(UserMessageField.text, GuildNotificationType.UserMessage);
                UserMessageField.text = string.Empty;
                WaitingForServer.SetActive(true);
            }
        }

        public void SendStickerClicked(string icon)
        {
            if (!string.IsNullOrEmpty(icon))
            {
                _guildManager.GetNotificationManager().SendUserNotification(icon, GuildNotificationType.UserSticker);
                // Closes the sticker panel once a sticker has been sent.
                StickerSelectionBase.SetActive(false);
                WaitingForServer.SetActive(true);
            }
        }

        public void PinNotification()
        {
            if (_selectedNotification != null)
            {
                // The limit applies only to pinning, not unpinning, and is skipped while the
                // pinned list is null. With a limit of 3 and 3 posts pinned, a popup shows and no
                // request is sent.
                if (!_selectedNotification.Pinned && _guildManager.GetNotificationManager().PinnedNotifications != null
                    && _guildManager.GetNotificationManager().PinnedNotifications.Count >= Services.Const.Get("guild_notification_max_pinned"))
                {
                    _bus.Publish(new Modules.Notifications.Messages.ShowTextMessage(this,
                                Services.Loca.Get("popup_guild_notification_max_pinned_text", new[] {
                                    "num", ((int)Services.Const.Get("guild_notification_max_pinned")).ToString()}),
                                Services.Loca.Get("popup_guild_notification_max_pinned_title"),
                                "icon_attention"));
                    return;
                }

                // Passing the negated flag toggles the pin state of the selected post.
                _guildManager.GetNotificationManager().PinNotification((string)_selectedNotification.Id, !_selectedNotification.Pinned);
                WaitingForServer.SetActive(true);
            }
        }

        public void DeleteNotification()
        {
            if (_selectedNotification != null)
            {
                _guildManager.GetNotificationManager().DeleteNotification((string)_selectedNotification.Id);
                WaitingForServer.SetActive(true);
            }
        }

        public void OnNotificationSelected(IGuildNotification not)
        {
            _selectedNotification = not;
            // Pinning needs Officer or higher, which relies on the role enum ordering ranks
            // upward. Deleting is also allowed for the author, matched by "user_id" in Params.
            PinMessage.interactable = _selectedNotification != null && !(_guildManager.UserMember.Role < GuildMemberRole.Officer);
            DeleteMessage.interactable = _selectedNotification != null && (_guildManager.UserMember.Role >= GuildMemberRole.Officer
                || (Modules.Mongo.MongoId)_selectedNotification.Params.Value<string>("user_id") == (string)_guildManager.UserMember.UserId);

            // Redraws the rows so the highlight follows the new selection. Before the first fetch
            // there is nothing to redraw.
            if (_sortedNotifications != null)
            {
                _notificationListProvider.UpdateData(_sortedNotifications);
            }
        }

        public void OnShowStickersClicked()
        {
            // Toggles the sticker panel. The unlocked stickers are loaded only when the panel
            // opens.
            var show = !StickerSelectionBase.activeSelf;
            StickerSelectionBase.SetActive(show);

            if (show)
            {
                _stickerListProvider.UpdateData(_guildManager.GetNotificationManager().GetUnlockedStickers());
                StickerList.UpdateDataProvider(_stickerListProvider);
            }
        }

        private void UpdateSticker(GuildStickerSelectionViewModel model, string data, int index)
        {
            model.SetData(data);
        }

        private void ResetSticker(GuildStickerSelectionViewModel model, int index)
        {
            // A null icon hides the sticker image in a recycled cell.
            model.SetData(null);
        }

        public void OnMessageTextChanged(string text)
        {
            // Shows the text component's last page so the newest typed text stays in view.
            UserMessageField.textComponent.pageToDisplay = UserMessageField.textComponent.textInfo.pageCount;
        }
        #endregion
    }
}
