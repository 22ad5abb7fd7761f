/*
 * Caches two lists of guild notifications, the newest and the pinned ones, each with its own
 * update timestamp and outdated flag, and hands them to the UI as one merged list through the
 * message bus. Guild news moves a timestamp forward, sets the matching flag and announces that an
 * update is ready. FetchGuildNotifications then either asks GuildService for that list or
 * republishes the cached merge. The fetch completion stores the list for its kind, clears its flag
 * and publishes the merge. Sending, pinning and deleting go to the service, and their successful
 * completions force fresh fetches; Initialize must run first so the events reach the handlers and
 * the sticker templates are set.
 */
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild;
using GalsaNia.Quatatia.Modules.Guild.Backend;
using GalsaNia.Quatatia.Modules.Guild.Messages;
using GalsaNia.Quatatia.Modules.Guild.Notification;
using GalsaNia.Quatatia.Payment;
using GalsaNia.Quatatia.Services;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.Modules.Mongo;

namespace GalsaNia.Quatatia.Modules.Guild.ManagerHelper
{
#pragma warning disable 660,661
    public class GuildNotificationManager : IGuildNotificationManager
    {
        #region members

        private GuildService _service;

        private IMessageBus _bus;

        private IGuildManager _guildManager;

        /// <summary>
        /// Like the pinned list below, this is null until the first successful fetch of its kind
        /// and again after DeInitialize. The fetched messages use this null-ness to say which lists
        /// are present.
        /// </summary>
        private List<IGuildNotification> _newestNotifications;

        private List<IGuildNotification> _pinnedNotifications;


        /// <summary>
        /// Latest newest-notifications timestamp seen in news or set by a forced fetch; it is null
        /// until one arrives. The pinned timestamp below works the same way for the pinned list.
        /// </summary>
        private EpochTime _lastUpdate;

        private EpochTime _lastPinnedUpdate;


        /// <summary>
        /// When true, a non-forced fetch of that kind goes to the server instead of using the
        /// cache. It is set by Initialize and by newer news, and cleared when that fetch completes.
        /// </summary>
        private bool _notificationsOutdated;

        private bool _notificationsPinnedOutdated;


        /// <summary>
        /// Sticker pack templates given to Initialize; GetUnlockedStickers looks up unlocked pack
        /// ids here.
        /// </summary>
        private List<VOGuildStickerPackTemplate> _stickerTemplates;


        #endregion

        #region constructor

        public GuildNotificationManager (GuildService service, IMessageBus bus, IGuildManager guildManager) {
            _service = service;
            _bus = bus;
            _guildManager = guildManager;
        }

        #endregion


        #region getter/setter

        public List<IGuildNotification> PinnedNotifications
        {
            get { return _pinnedNotifications; }
        }

        #endregion

        public void Initialize(List<VOGuildStickerPackTemplate> stickerTemplates) {
            _stickerTemplates = stickerTemplates;
            _service.getNotificationsForGuild.OnComplete += getNotificationsForGuild_OnComplete;
            _service.getNotificationsForGuild.OnError += getNotificationsForGuild_OnError;



            _service.sendUserNotification.OnComplete += sendUserNotification_OnComplete;
            _service.sendUserNotification.OnError += sendUserNotification_OnError;

            _service.pinNotification.OnComplete += pinNotification_onComplete;
            
            _service.deleteNotification.OnComplete += deleteNotification_onComplete;

            // Null timestamps and set flags make the first fetch of each kind after Initialize go
            // to the server, and let the first news of each kind count as newer.
            _lastUpdate = null;
            _lastPinnedUpdate = null;

            _notificationsOutdated = true;
            _notificationsPinnedOutdated = true;
        }


        public void DeInitialize() {
            _service.getNotificationsForGuild.OnComplete -= getNotificationsForGuild_OnComplete;
            _service.getNotificationsForGuild.OnError -= getNotificationsForGuild_OnError;

            _service.sendUserNotification.OnComplete -= sendUserNotification_OnComplete;
            _service.sendUserNotification.OnError -= sendUserNotification_OnError;

            _service.pinNotification.OnComplete -= pinNotification_onComplete;

            _service.deleteNotification.OnComplete -= deleteNotification_onComplete;

            // Only the caches are dropped here; timestamps and flags stay until the next
            // Initialize resets them.
            _newestNotifications = null;
            _pinnedNotifications = null;
        }

        public void OnGuildNewsReceived(GetGuildNewsResponse news) {
            // The two timestamps are checked independently, so one news response can announce both
            // a newest and a pinned update. An equal timestamp counts as not newer.
            if(_lastUpdate == null || _lastUpdate < news.last_notifications_update) {
                _lastUpdate = news.last_notifications_update;
                _notificationsOutdated = true;
                _bus.Publish(new GuildNotificationsReadyForUpdateMessage(this, false));
            }

            if(_lastPinnedUpdate == null || _lastPinnedUpdate < news.last_pinned_notifications_update) {
                _lastPinnedUpdate = news.last_pinned_notifications_update;
                _notificationsPinnedOutdated = true;
                _bus.Publish(new GuildNotificationsReadyForUpdateMessage(this, true));
            }
        }


        public void ShowWindow() {
            _bus.Publish(new Navigate(this, typeof(GuildNotificationWindow), NavigateAction.Show, WindowMode.ShowOverlay));
        }


        public void FetchGuildNotifications(bool pinnedOnly, bool forceUpdate = false) {

            // A forced fetch stamps its kind with the current time, so later news carrying an
            // older timestamp no longer marks that kind outdated. Example: news at T sets the
            // flag, a forced fetch at a later time N sets the timestamp to N, and news still
            // carrying T is then ignored.
            if (forceUpdate) {
                if (pinnedOnly) _lastPinnedUpdate = EpochTime.NOW();
                else _lastUpdate = EpochTime.NOW();
            }

            // && binds tighter than ||, so the server is asked when the fetch is forced or when
            // the requested kind is outdated. Example: pinnedOnly true with only the newest list
            // outdated publishes the cached merge.
            if (forceUpdate || (_notificationsOutdated && !pinnedOnly || _notificationsPinnedOutdated && pinnedOnly)) {
                _service.GetNotificationsForGuild(_guildManager.Guild.Id, pinnedOnly);
            } else {
                // Subscribers get an immediate answer from the cache, with flags saying which
                // lists have been loaded so far.
                _bus.Publish(new GuildNotificationsFetchedMessage(this, GetMergedNotifications(), _newestNotifications != null, _pinnedNotifications != null));
            }
        }


        public void SendUserNotification(string message, GuildNotificationType messageType) {
            _service.SendUserNotification(_guildManager.Guild.Id, message, (int)messageType);
        }


        public void PinNotification(string notificationId, bool pin) {
            _service.PinNotification(notificationId, pin);
        }


        public void DeleteNotification(string notificationId) {
            _service.DeleteNotification(notificationId);
        }


        /// <summary>
        /// Lazy iterator: nothing is read until enumeration, and then it walks the guild's unlocked
        /// pack ids as they are at that moment. Packs with no matching template are skipped, so an
        /// unknown id yields no stickers.
        /// </summary>
        public IEnumerable<string> GetUnlockedStickers() {
            foreach (var stickerPack in _guildManager.Guild.UnlockedStickers) {
                var template = _stickerTemplates.Find(t => t.Id == stickerPack);
                if (template != null) {
                    foreach (var sticker in template.Stickers) {
                        yield return sticker;
                    }
                }
                
            }
        }

        #region message handlers

        void getNotificationsForGuild_OnComplete(GetNotificationsForGuildResponse response) {
            // The response says which kind it holds. A new List holds the cast elements, so the
            // cache does not share the response's list object.
            if (response.Pinned) {
                _pinnedNotifications = new List<IGuildNotification>(response.Notifications.Cast<IGuildNotification>());
                _notificationsPinnedOutdated = false;
            } else {
                _newestNotifications = new List<IGuildNotification>(response.Notifications.Cast<IGuildNotification>());
                _notificationsOutdated = false;
            }

            _bus.Publish(new GuildNotificationsFetchedMessage(this, GetMergedNotifications(), _newestNotifications != null, _pinnedNotifications != null));
        }


        void getNotificationsForGuild_OnError(WebError error) {
            _bus.Publish(new FetchGuildNotificationsFailedMessage(this));
        }


        void sendUserNotification_OnComplete(bool success) {
            // Only the newest list is refetched after a successful send; a false result is
            // reported the same way as a service error.
            if (success) {
                FetchGuildNotifications(false, true);
            } else {
                _bus.Publish(new GuildSendUserNotificationFailedMessage(this));
            }
        }

        void sendUserNotification_OnError(WebError error) {
            _bus.Publish(new GuildSendUserNotificationFailedMessage(this));
        }

        void deleteNotification_onComplete(string obj) {
            // Deleting can change both lists, so both are refetched, each as its own forced
            // service call.
            FetchGuildNotifications(true, true);
            FetchGuildNotifications(false, true);
        }


        void pinNotification_onComplete(string obj) {
            // Same double forced refetch as after a delete, since a pin change alters the pinned
            // list and the merged result.
            FetchGuildNotifications(true, true);
            FetchGuildNotifications(false, true);
        }


        /// <summary>
        /// Returns the loaded list alone when the other is missing, and null when neither is
        /// loaded. Otherwise the newest entries come first, and a pinned entry is appended only if
        /// no entry with the same Id is already present; example: newest A,B and pinned B,C merge
        /// to A,B,C.
        /// </summary>
        private List<IGuildNotification> GetMergedNotifications() {
            if (_newestNotifications == null) {
                return _pinnedNotifications;
            }

            if (_pinnedNotifications == null) {
                return _newestNotifications;
            }

            List<IGuildNotification> all = new List<IGuildNotification>(_newestNotifications);
            foreach (var not in _pinnedNotifications) {
                if (!all.Exists(e => e.Id == not.Id)) {
                    all.Add(not);
                }
            }

            return all;
        }

        #endregion

    }
}
