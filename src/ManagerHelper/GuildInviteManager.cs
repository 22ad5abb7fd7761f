/*
 * Keeps two cached invite lists in step with the guild web service: invites seen by the player as
 * an applicant, and invites seen by the player's guild. Public methods forward requests to
 * GuildService, and the replies come back through handlers that Initialize subscribes; Initialize
 * must run before any request and be paired with Deinitialize. A list refresh merges the server
 * list into the cache by Id, fetches extra data for entries that still need it, and only then
 * publishes a "received" message. The time of the last guild invite change is kept in PlayerPrefs,
 * so the guild list can be served from cache until guild news reports a newer change.
 */
using GalsaNia.Core.Messages;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Backend;
using GalsaNia.Quatatia.Modules.Guild.Invites;
using GalsaNia.Quatatia.Modules.Guild.Messages;
using GalsaNia.Quatatia.Modules.Guild.Messages.Invites;
using GalsaNia.Quatatia.Modules.Guild.Scripts;
using GalsaNia.Quatatia.Modules.Log;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.Modules.Windows.Messages;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.Services;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Guild.ManagerHelper
{
    /// <summary>
    /// Also registers with the guild history as the entry data provider for the "invites" category,
    /// and switches the view between an applicant's park and the player's own park.
    /// </summary>
    public class GuildInviteManager : IGuildInviteManager, IEntryDataProvider
    {
        /// <summary>
        /// PlayerPrefs key under which _lastUpdate is stored as the decimal string of
        /// EpochTime.ToLong(); Initialize reads it back.
        /// </summary>
        private const string PREFS_KEY_LAST_INVITE_UPDATE = "guild_invite_last_update";

        private IMessageBus _bus;
        private GuildService _guildService;
        private IGuildManager _guildManager;
        /// <summary>
        /// Live cache of applicant-side invites, exposed by reference through ApplicantInvites, so
        /// holders of that list see every later merge. When extra data arrives, the entry is
        /// removed and re-added, which moves it to the end.
        /// </summary>
        private List<VOApplicantGuildInvite> _applicantInvites;
        /// <summary>
        /// Live cache of guild-side invites, merged and refilled the same way as _applicantInvites.
        /// </summary>
        private List<VOGuildInvite> _guildInvites;
        private IGameConstants _constants;
        private ICoroutineStarter _coroutineStarter;
        /// <summary>
        /// Set by VisitApplicantZoo and cleared by ReturnToOwnZoo; GetInviteForCurrentVisit matches
        /// guild invites against it.
        /// </summary>
        private string _currentlyVisitedUserId;
        /// <summary>
        /// Null until Initialize loads a stored value or guild news supplies one; while null,
        /// GetAllInvitesForGuild always asks the service.
        /// </summary>
        private EpochTime _lastUpdate;
        /// <summary>
        /// Set when news reports a newer invite change; cleared only once a full guild list with
        /// all extra data has been received.
        /// </summary>
        private bool _guildInvitesOutdated;

        /// <summary>
        /// Registers with the history at once, but service events are not hooked until Initialize
        /// is called.
        /// </summary>
        public GuildInviteManager(IMessageBus messageBus, GuildService service, IGuildManager manager, IGameConstants constants , ICoroutineStarter coroutineStarter, IGuildHistory history)
        {
            _bus = messageBus;
            _guildService = service;
            _guildManager = manager;
            _constants = constants;
            _coroutineStarter = coroutineStarter;
            history.RegisterEntryDataProvider(this);
            _applicantInvites = new List<VOApplicantGuildInvite>();
            _guildInvites = new List<VOGuildInvite>();
        }

        /// <summary>
        /// Returns the cached list itself, not a copy.
        /// </summary>
        public List<VOApplicantGuildInvite> ApplicantInvites
        {
            get
            {
                return _applicantInvites;
            }
        }

        public List<VOGuildInvite> GuildInvites
        {
            get
            {
                return _guildInvites;
            }
        }

        /// <summary>
        /// Only invites the player made (CreatedByGuild false) count against the max_guild_invites
        /// constant, and the player must not be in a guild. Example: limit 3, two self-made invites
        /// and one guild-made invite, no guild: 2 &lt; 3, so a new invite is allowed.
        /// </summary>
        public bool NewInviteAllowed
        {
            get
            {
                return _applicantInvites.Count(i => !i.Data.CreatedByGuild) < _constants.GetNumber("max_guild_invites") && _guildManager.Guild == null;
            }
        }

        /// <summary>
        /// True between a newer news update and the next complete guild list.
        /// </summary>
        public bool NewInvitesAvailable
        {
            get
            {
                return _guildInvitesOutdated;
            }
        }

        /// <summary>
        /// Clears the guild cache but keeps applicant invites. Every call adds each handler once
        /// more, so it must be matched by Deinitialize.
        /// </summary>
        public void Initialize()
        {
            _guildInvites.Clear();

            _guildService.getGuildSuggestions.OnComplete += getGuildSuggestions_onComplete;
            _guildService.getGuildSuggestions.OnError += OnServiceError;

            _guildService.acceptInvite.OnComplete += acceptInvite_onComplete;
            _guildService.acceptInvite.OnError += OnServiceError;

            _guildService.createInvite.OnComplete += createInvite_onComplete;
            // Only invite creation has its own error handler, which shows a popup; the other
            // services just log their errors.
            _guildService.createInvite.OnError += createInvite_onError;

            _guildService.deleteInvite.OnComplete += deleteInvite_onComplete;
            _guildService.deleteInvite.OnError += OnServiceError;

            _guildService.declineInvite.OnComplete += declineInvite_onComplete;
            _guildService.declineInvite.OnError += OnServiceError;

            _guildService.getInvitesForApplicant.OnComplete += getInvitesForUser_onComplete;
            _guildService.getInvitesForApplicant.OnError += OnServiceError;

            _guildService.getInvitesForGuild.OnComplete += getInvitesForGuild_onComplete;
            _guildService.getInvitesForGuild.OnError += OnServiceError;

            _guildService.getDataForApplicantInvites.OnComplete += getDataForApplicantInvites_onComplete;
            _guildService.getDataForApplicantInvites.OnError += OnServiceError;

            _guildService.getDataForGuildInvites.OnComplete += getDataForGuildInvites_onComplete;
            _guildService.getDataForGuildInvites.OnError += OnServiceError;

            _guildService.removeInviteSentByGuild.OnComplete += removeInviteSentByGuild_onComplete;
            _guildService.removeInviteSentByGuild.OnError += OnServiceError;

            _guildService.acceptInviteSentByGuild.OnComplete += acceptInviteSentByGuild_onComplete;
            _guildService.acceptInviteSentByGuild.OnError += OnServiceError;

            _guildService.createInviteFromGuild.OnComplete += createInviteFromGuild_onComplete;
            _guildService.createInviteFromGuild.OnError += OnServiceError;

            _guildService.declineInviteSentByGuild.OnComplete += declineInviteSentByGuild_onComplete;
            _guildService.declineInviteSentByGuild.OnError += OnServiceError;

            _guildService.getGuildInfo.OnComplete += getGuildInfo_onComplete;
            _guildService.getGuildInfo.OnError += OnServiceError;

            // A missing key yields null, and TryParse fails on null or on non-numeric text, so
            // _lastUpdate stays null and the first guild list request goes to the service.
            string lastUpdate = PlayerPrefs.GetString(PREFS_KEY_LAST_INVITE_UPDATE, null);
            long lastUpdateLong;
            _lastUpdate = long.TryParse(lastUpdate, out lastUpdateLong) ? new EpochTime(lastUpdateLong) : null;
        }

        /// <summary>
        /// Removes the same handlers that Initialize added; the cached lists and _lastUpdate are
        /// kept.
        /// </summary>
        public void Deinitialize()
        {
            _guildService.getGuildSuggestions.OnComplete -= getGuildSuggestions_onComplete;
            _guildService.getGuildSuggestions.OnError -= OnServiceError;

            _guildService.acceptInvite.OnComplete -= acceptInvite_onComplete;
            _guildService.acceptInvite.OnError -= OnServiceError;

            _guildService.createInvite.OnComplete -= createInvite_onComplete;
            _guildService.createInvite.OnError -= createInvite_onError;

            _guildService.deleteInvite.OnComplete -= deleteInvite_onComplete;
            _guildService.deleteInvite.OnError -= OnServiceError;

            _guildService.declineInvite.OnComplete -= declineInvite_onComplete;
            _guildService.declineInvite.OnError -= OnServiceError;

            _guildService.getInvitesForApplicant.OnComplete -= getInvitesForUser_onComplete;
            _guildService.getInvitesForApplicant.OnError -= OnServiceError;

            _guildService.getInvitesForGuild.OnComplete -= getInvitesForGuild_onComplete;
            _guildService.getInvitesForGuild.OnError -= OnServiceError;

            _guildService.getDataForApplicantInvites.OnComplete -= getDataForApplicantInvites_onComplete;
            _guildService.getDataForApplicantInvites.OnError -= OnServiceError;

            _guildService.getDataForGuildInvites.OnComplete -= getDataForGuildInvites_onComplete;
            _guildService.getDataForGuildInvites.OnError -= OnServiceError;

            _guildService.removeInviteSentByGuild.OnComplete -= removeInviteSentByGuild_onComplete;
            _guildService.removeInviteSentByGuild.OnError -= OnServiceError;

            _guildService.acceptInviteSentByGuild.OnComplete -= acceptInviteSentByGuild_onComplete;
            _guildService.acceptInviteSentByGuild.OnError -= OnServiceError;

            _guildService.createInviteFromGuild.OnComplete -= createInviteFromGuild_onComplete;
            _guildService.createInviteFromGuild.OnError -= OnServiceError;

            _guildService.declineInviteSentByGuild.OnComplete -= declineInviteSentByGuild_onComplete;
            _guildService.declineInviteSentByGuild.OnError -= OnServiceError;

            _guildService.getGuildInfo.OnComplete -= getGuildInfo_onComplete;
            _guildService.getGuildInfo.OnError -= OnServiceError;
        }

        public void ShowGuildInviteWindow()
        {
            _bus.Publish(new Navigate(this, typeof(GuildInvitesWindow), NavigateAction.Show, WindowMode.ShowOverlay));
        }

        public void OnGuildNewsReceived(GetGuildNewsResponse news)
        {
            // Only roles at or above Officer in the enum order react, and news not newer than the
            // stored time is ignored. Example: stored 1000, news 1200 stores 1200, marks the list
            // outdated and publishes the message; a second news item with 1200 does nothing.
            // _guildManager.UserMember must be non-null here.
            if(_guildManager.UserMember.Role >= GuildMemberRole.Officer && (_lastUpdate == null || _lastUpdate < news.last_invite_update))
            {
                _lastUpdate = news.last_invite_update;
                // Persisted so the comparison still holds after a restart.
                PlayerPrefs.SetString(PREFS_KEY_LAST_INVITE_UPDATE, _lastUpdate.ToLong().ToString());
                _guildInvitesOutdated = true;
                // Listeners learn that guild invites changed; the list itself is refetched only on
                // the next GetAllInvitesForGuild.
                _bus.Publish(new NewGuildInvitesAvailableMessage(this));
            }
        }

        public void GetGuildSuggestions(string guildName, string languageCode)
        {
            _guildService.GetGuildSuggestions(guildName, languageCode);
        }

        public void CreateInvite(string guildId, string message)
        {
            _guildService.CreateInvite(guildId, message);
        }

        public void RemoveInvite(string inviteId)
        {
            _guildService.DeleteInvite(inviteId);
        }

        /// <summary>
        /// Uses _guildManager.Guild.Id, so the player must be in a guild when this or AcceptInvite
        /// is called.
        /// </summary>
        public void DeclineInvite(string inviteId)
        {
            _guildService.DeclineInvite(_guildManager.Guild.Id, inviteId);
        }

        public void AcceptInvite(string inviteId)
        {
            _guildService.AcceptInvite(_guildManager.Guild.Id, inviteId);
        }

        public void GetAllInvitesForApplicant()
        {
            // The flag passed is true only when no applicant invites are cached; the list is
            // requested on every call, with no cache check.
            _guildService.GetInvitesForApplicant(_applicantInvites.Count <= 0);
        }

        public void GetAllInvitesForGuild(bool forceRefresh = false)
        {
            // Asks the service when no update time is known, the list is marked outdated, a
            // refresh is forced or the cache is empty; otherwise it announces the cached list at
            // once without a request.
            if(_lastUpdate == null || _guildInvitesOutdated || forceRefresh || _guildInvites.Count <= 0)
            _guildService.GetInvitesForGuild(_guildInvites.Count <= 0);
            else
                _bus.Publish(new AllGuildInvitesReceivedMessage(this));
        }

        public void CreateInviteFromGuild(string supportId)
        {
            _guildService.CreateInviteFromGuild(supportId);
        }

        public void DeclineInviteSentByGuild(string inviteId)
        {
            _guildService.DeclineInviteSentByGuild(inviteId);
        }

        public void RemoveInviteSentByGuild(string inviteId)
        {
            _guildService.RemoveInviteSentByGuild(inviteId);
        }

        public void AcceptInviteSentByGuild(string inviteId)
        {
            _guildService.AcceptInviteSentByGuild(inviteId);
        }

        public void GetGuildInfo(string guildId)
        {
            _guildService.GetGuildInfo(guildId);
        }

        public void VisitApplicantZoo(string userId, string username)
        {
            // Stored before the switch so GetInviteForCurrentVisit can find this user's invite
            // while their park is shown.
            _currentlyVisitedUserId = userId;
            _bus.Publish(new ShowLoadingScreenMessage(Loca.Get("visit_friend_load_friend_park", new string[] { "friendName", username }), this) { UserName = username});
            // The switch message carries a callback that hides the loading screen once the switch
            // completes.
            _bus.Publish(new SwitchToOtherUserParkMessage(this, userId, Quatatia.Park.InstanceType.Applicant, () =>
            {
                _bus.Publish(new HideLoadingScreenMessage(this));
            }));
        }

        public void ReturnToOwnZoo()
        {
            _currentlyVisitedUserId = null;
            // Run as a coroutine so the loading screen is published a frame before the switch
            // message.
            _coroutineStarter.StartCoroutine(SwitchToOwnPark());
        }

        public VOGuildInvite GetInviteForCurrentVisit()
        {
            // Returns null when no cached guild invite has the visited user's id.
            return _guildInvites.Find(i => i.Data.UserId == _currentlyVisitedUserId);
        }

        IEnumerator SwitchToOwnPark()
        {
            _bus.Publish(new ShowLoadingScreenMessage(Loca.Get("visit_friend_load_own_park"), this));
            // Waits one frame so the loading screen can appear before the park switch starts.
            yield return null;
            _bus.Publish(new SwitchToOwnParkMessage(this, () =>
            {
                _bus.Publish(new HideLoadingScreenMessage(this));
            }, 0.1f, typeof(GuildInvitesWindow)));
        }

        #region Event Handling
        private void declineInvite_onComplete(string obj)
        {
            // Any reply other than "success" is appended to the failure text key; a reply "x"
            // selects "guild_invite_decline_failed_text_x".
            if (obj == "success")
                _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_invite_decline_success_text"), Loca.Get("guild_invite_decline_success_title"), "icon_bestaetigen"));
            else
                _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_invite_decline_failed_text_" + obj), Loca.Get("guild_invite_decline_failed_title"), "icon_attention"));
            // Forced refresh, because the guild list changed on the server even if no news has
            // arrived.
            GetAllInvitesForGuild(true);
        }

        /// <summary>
        /// Logs only: no popup is shown and no "received" message is published, so a caller waiting
        /// for a list gets no reply on failure.
        /// </summary>
        private void OnServiceError(WebError obj)
        {
            Debug.LogErrorFormat("[Guild] {0}:{1}\nData: {2}", obj.code, obj.message, obj.data);
        }

        private void deleteInvite_onComplete(string obj)
        {
            // Reloads the applicant list after a deletion; that request always goes to the
            // service.
            GetAllInvitesForApplicant();
        }

        private void createInvite_onError(WebError obj)
        {
            // Always shows the "unknown" failure text, since no result code is read from the
            // WebError.
            _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_invite_creation_failed_text_unknown"), Loca.Get("guild_invite_creation_failed_title"), "icon_attention"));
        }

        /// <summary>
        /// Same success or key-suffix pattern as the decline handler, with no list refresh
        /// afterwards.
        /// </summary>
        private void createInvite_onComplete(GuildInviteResult obj)
        {
            if (obj.Result == "success")
                _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_invite_creation_success_text"), Loca.Get("guild_invite_creation_success_title"), "icon_bestaetigen"));
            else
                _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_invite_creation_failed_text_" + obj.Result), Loca.Get("guild_invite_creation_failed_title"), "icon_attention"));
        }

        private void acceptInvite_onComplete(GuildInviteResult obj)
        {
            if (obj.Result == "success")
                _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_invite_accept_success_text"), Loca.Get("guild_invite_accept_success_title"), "icon_bestaetigen"));
            else
                _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_invite_accept_failed_text_" + obj.Result), Loca.Get("guild_invite_accept_failed_title"), "icon_attention"));
            GetAllInvitesForGuild(true);
        }

        private void getGuildSuggestions_onComplete(List<GuildSuggestionResult> obj)
        {
            _bus.Publish(new GuildSuggestionsReceivedMessage(this, obj));
        }

        // Applicant Invites
        private void getInvitesForUser_onComplete(List<VOApplicantGuildInvite> obj)
        {
            // Iterates a copy because removing from the list being enumerated would throw. Drops
            // cached invites missing from the server reply; ApplicantInvites is the same list as
            // _applicantInvites.
            foreach(var invite in _applicantInvites.ToArray())
            {
                if (obj.FirstOrDefault(i => i.Data.Id == invite.Data.Id) == null)
                    ApplicantInvites.Remove(invite);
            }
            // Adds only unknown ids and keeps existing cached objects, so extra data fetched
            // earlier survives the merge.
            foreach (VOApplicantGuildInvite invite in obj)
            {
                var knownInvite = _applicantInvites.FirstOrDefault(i => i.Data.Id == invite.Data.Id);
                if (knownInvite == null)
                    _applicantInvites.Add(invite);
            }
            // Example: cache A (complete) and C, server returns A and B: C is dropped, B is added,
            // ids = [B], so data is requested and the "received" message waits for that reply.
            List<string> ids = new List<string>();
            foreach (VOApplicantGuildInvite invite in _applicantInvites)
            {
                if (invite.NeedsAdditionalData())
                    ids.Add(invite.Data.Id);
            }
            if (ids.Count <= 0)
                _bus.Publish(new AllApplicantGuildInvitesReceivedMessage(this));
            else
                _guildService.GetDataForApplicantInvites(ids);
        }

        // Guild Invites
        private void getInvitesForGuild_onComplete(List<VOGuildInvite> obj)
        {
            // Same merge as the applicant list: drop entries the server no longer returns, then
            // add new ids.
            foreach (var invite in _guildInvites.ToArray())
            {
                if (obj.FirstOrDefault(i => i.Data.Id == invite.Data.Id) == null)
                    _guildInvites.Remove(invite);
            }
            foreach (VOGuildInvite invite in obj)
            {
                var knownInvite = _guildInvites.FirstOrDefault(i => i.Data.Id == invite.Data.Id);
                if (knownInvite == null)
                    _guildInvites.Add(invite);
            }
            List<string> ids = new List<string>();
            foreach (VOGuildInvite invite in _guildInvites)
            {
                if (invite.NeedsAdditionalData())
                    ids.Add(invite.Data.Id);
            }
            if (ids.Count <= 0)
            {
                // The outdated flag is cleared only when no entry still needs data.
                _guildInvitesOutdated = false;
                _bus.Publish(new AllGuildInvitesReceivedMessage(this));
            }
            else
                _guildService.GetDataForGuildInvites(ids);
        }

        private void getDataForGuildInvites_onComplete(List<VOGuildInvite> obj)
        {
            foreach(var invite in obj)
            {
                // First throws InvalidOperationException when no cached invite has that Id, so the
                // reply is expected to contain only ids that are still cached.
                _guildInvites.Remove(_guildInvites.First(i => i.Data.Id == invite.Data.Id));
                // Replaced entries are appended, so they move to the end of the list.
                _guildInvites.Add(invite);
            }
            // The list is complete now, so it is no longer marked outdated.
            _guildInvitesOutdated = false;
            _bus.Publish(new AllGuildInvitesReceivedMessage(this));
        }

        private void getDataForApplicantInvites_onComplete(List<VOApplicantGuildInvite> obj)
        {
            foreach (var invite in obj)
            {
                // Same replacement as for guild invites; First throws if the id is no longer
                // cached.
                _applicantInvites.Remove(_applicantInvites.First(i => i.Data.Id == invite.Data.Id));
                _applicantInvites.Add(invite);
            }
            // Published after every reply, even an empty one.
            _bus.Publish(new AllApplicantGuildInvitesReceivedMessage(this)); 
        }

        private void createInviteFromGuild_onComplete(GuildInviteResult obj)
        {
            if (obj.Result == "success")
                _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_invite_creation_from_guild_success_text"), Loca.Get("guild_invite_creation_from_guild_success_title"), "icon_bestaetigen"));
            else
                _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_invite_creation_from_guild_failed_text_" + obj.Result), Loca.Get("guild_invite_creation_from_guild_failed_title"), "icon_attention"));
            // Forced refresh so the new invite shows up in the guild list.
            GetAllInvitesForGuild(true);
        }

        private void declineInviteSentByGuild_onComplete(string obj)
        {
            if (obj == "success")
                _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_invite_decline_from_guild_success_text"), Loca.Get("guild_invite_decline_from_guild_success_title"), "icon_bestaetigen"));
            else
                _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_invite_decline_from_guild_failed_text_" + obj), Loca.Get("guild_invite_decline_from_guild_failed_title"), "icon_attention"));
            // Changes an invite the player received, so the applicant list is reloaded instead of
            // the guild list.
            GetAllInvitesForApplicant();
        }

        private void acceptInviteSentByGuild_onComplete(GuildInviteResult obj)
        {
            if (obj.Result == "success")
                _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_invite_accept_from_guild_success_text"), Loca.Get("guild_invite_accept_from_guild_success_title"), "icon_bestaetigen"));
            else
                _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_invite_accept_from_guild_failed_text_" + obj.Result), Loca.Get("guild_invite_accept_from_guild_failed_title"), "icon_attention"));
            // Accepting a guild's invite changes the player's membership, so the guild itself is
            // reloaded rather than an invite list.
            _guildService.GetGuild();
        }

        private void removeInviteSentByGuild_onComplete(string obj)
        {
            if (obj == "success")
                _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_invite_remove_from_guild_success_text"), Loca.Get("guild_invite_remove_from_guild_success_title"), "icon_bestaetigen"));
            else
                _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_invite_remove_from_guild_failed_text_" + obj), Loca.Get("guild_invite_remove_from_guild_failed_title"), "icon_attention"));
            // Forced refresh because the removed invite must disappear from the guild list.
            GetAllInvitesForGuild(true);
        }

        private void getGuildInfo_onComplete(GuildInfoResult obj)
        {
            // Forwards the service result unchanged to bus listeners.
            _bus.Publish(new GuildInfoReceivedMessage(this, obj));
        }
        #endregion

        /// <summary>
        /// Category under which the guild history routes entries to this provider.
        /// </summary>
        public string Category { get { return "invites"; } }

        /// <summary>
        /// A new array is built on each read.
        /// </summary>
        public string[] SubTypes { get { return new string[] { "accepted", "declined", "accepted_by_applicant", "declined_by_applicant" }; } }

        /// <summary>
        /// Returns the same dictionary for every subtype, without changes.
        /// </summary>
        public Dictionary<string, string> PreprocessEntryData(string subType, Dictionary<string, string> data)
        {
            return data;
        }
    }

    
}
