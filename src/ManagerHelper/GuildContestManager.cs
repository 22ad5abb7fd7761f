/*
 * Wraps GuildService's contest calls. The public methods start requests, and the handlers
 * subscribed in Initialize turn each reply into a bus message or popup. Initialize must run before
 * any refresh, since it stores the templates and attaches the handlers; DeInitialize detaches them
 * and drops the guild's contests. The calls share state: a cached list of current contests with a
 * stale flag that OnGuildNewsReceived sets, and a global ranking list that grows across requests.
 * Ranking replies stamp LastRewardsUpdate, and current-contests replies stamp
 * LastCurrentContestUpdate.
 */
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Messages;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Backend;
using GalsaNia.Quatatia.Modules.Guild.Contests;
using GalsaNia.Quatatia.Modules.Guild.Messages;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.Services;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Guild.ManagerHelper
{
    /// <summary>
    /// Holds the contest templates and the guild's current contests, and turns the contest replies
    /// into messages and popups. The current contests are fetched again only when forced, or once
    /// newer contest news has arrived.
    /// </summary>
    public class GuildContestManager : IGuildContestManager
    {
        private IMessageBus _bus;
        private GuildService _guildService;
        private IGuildManager _guildManager;
        private List<VOGuildContestTemplate> _templates;
        /// <summary>
        /// Null until the first current-contests reply and again after DeInitialize; while null,
        /// RefreshCurrentContest always requests.
        /// </summary>
        private List<IGuildContest> _currentContests;
        /// <summary>
        /// The same list keeps growing across ranking replies and is cleared only by a request from
        /// rank 1.
        /// </summary>
        private readonly List<VOGuildScore> _globalRanking = new List<VOGuildScore>();
        /// <summary>
        /// Set by Initialize and by newer contest news, cleared by each current-contests reply.
        /// </summary>
        private bool _currentContestsOutdated;
        /// <summary>
        /// Newest last_contest_update seen; null after Initialize, so the first news carrying a
        /// timestamp counts as newer.
        /// </summary>
        private EpochTime _lastUpdate;

        public GuildContestManager(IMessageBus messageBus, GuildService service, IGuildManager manager)
        {
            _bus = messageBus;
            _guildService = service;
            _guildManager = manager;
        }

        public EpochTime LastRewardsUpdate { get; private set; }

        public EpochTime LastCurrentContestUpdate { get; private set; }

        /// <summary>
        /// Must be paired with DeInitialize, or the service events collect duplicate handlers.
        /// </summary>
        public void Initialize(List<VOGuildContestTemplate> templates)
        {
            _templates = templates;
            _currentContestsOutdated = true;
            _lastUpdate = null;

            // Each service call has its own completion handler, but all of them share one error
            // handler.
            _guildService.getAllActiveContests.OnComplete += getAllActiveContests_onComplete;
            _guildService.getAllActiveContests.OnError += OnServiceError;

            _guildService.getCurrentContests.OnComplete += getCurrentContests_onComplete;
            _guildService.getCurrentContests.OnError += OnServiceError;

            _guildService.participateInContest.OnComplete += participateInContest_onComplete;
            _guildService.participateInContest.OnError += OnServiceError;

            _guildService.getGlobalRankingForContest.OnComplete += getGlobalRanking_onComplete;
            _guildService.getGlobalRankingForContest.OnError += OnServiceError;

            _guildService.getRankingPageForUsersGuild.OnComplete += getRanking_onComplete;
            _guildService.getRankingPageForUsersGuild.OnError += OnServiceError;

            _guildService.getPendingContestRewards.OnComplete += getPendingContestRewards_onComplete;
            _guildService.getPendingContestRewards.OnError += OnServiceError;

            // Subscribers get the templates without a further request.
            _bus.Publish(new GuildContestTemplatesReceivedMessage(this, _templates));
        }

        public void DeInitialize()
        {
            _guildService.getAllActiveContests.OnComplete -= getAllActiveContests_onComplete;
            _guildService.getAllActiveContests.OnError -= OnServiceError;

            _guildService.getCurrentContests.OnComplete -= getCurrentContests_onComplete;
            _guildService.getCurrentContests.OnError -= OnServiceError;

            _guildService.participateInContest.OnComplete -= participateInContest_onComplete;
            _guildService.participateInContest.OnError -= OnServiceError;

            _guildService.getGlobalRankingForContest.OnComplete -= getGlobalRanking_onComplete;
            _guildService.getGlobalRankingForContest.OnError -= OnServiceError;

            _guildService.getRankingPageForUsersGuild.OnComplete -= getRanking_onComplete;
            _guildService.getRankingPageForUsersGuild.OnError -= OnServiceError;

            _guildService.getPendingContestRewards.OnComplete -= getPendingContestRewards_onComplete;
            _guildService.getPendingContestRewards.OnError -= OnServiceError;

            // The contests belong to the guild that was left.
            _currentContests = null;
            // Cleared so that neither stamp outlives the guild.
            LastRewardsUpdate = null;
            LastCurrentContestUpdate = null;
        }

        public void OnGuildNewsReceived(GetGuildNewsResponse news)
        {
            // Only a strictly newer timestamp counts. This only marks the contests stale and sends
            // no request.
            if (news.last_contest_update != null && (_lastUpdate == null || _lastUpdate < news.last_contest_update))
            {
                // Example: with 100 stored, news at 100 changes nothing; news at 120 stores 120
                // and marks the contests stale.
                _lastUpdate = news.last_contest_update;
                _currentContestsOutdated = true;
            }
        }

        public void ShowWindow()
        {
            // Both windows open as overlays through a navigation message, so this class holds no
            // window reference.
            _bus.Publish(new Navigate(this, typeof(GuildContestWindow), NavigateAction.Show, WindowMode.ShowOverlay));
        }

        public void ShowParticipationWindow()
        {
            _bus.Publish(new Navigate(this, typeof(GuildContestParticipationWindow), NavigateAction.Show, WindowMode.ShowOverlay));
        }

        public List<VOGuildContestTemplate> GetTemplates()
        {
            return _templates;
        }

        public void RefreshCurrentContest(bool force)
        {
            // Example: right after a reply the flag is false and the cache is set, so a call with
            // force false republishes the cached list at once. Newer news makes the next call
            // request again.
            if (force || _currentContestsOutdated || _currentContests == null)
            {
                // Requires the user to be in a guild, since the request uses Guild.Id. The reply
                // publishes the same message from getCurrentContests_onComplete.
                _guildService.GetCurrentContests(_guildManager.Guild.Id);
            }
            else
            {
                _bus.Publish(new GuildContestReceivedMessage(this, _currentContests));
            }
        }

        public void RefreshAllActiveContests()
        {
            _guildService.GetAllActiveContests();
        }

        public void RefreshHighScore()
        {
            _guildService.GetPendingContestRewards();
        }

        /// <summary>
        /// A request from rank 1 starts the ranking again; the blocks that follow are added to it.
        /// </summary>
        public void GetGlobalRankingForContest(string contestId, int startRank, int numOfEntriesToFetch)
        {
            // Example: fetching 50 from rank 1 clears the list and later holds ranks 1–50. A next
            // call from 51 appends, so the published list holds 100. The list is cleared when the
            // request is made, not when the reply comes.
            if (startRank == 1)
            {
                _globalRanking.Clear();
            }

            _guildService.GetGlobalRankingForContest(contestId, startRank, numOfEntriesToFetch);
        }

        public void FetchRankingPageForUserGuild(string contestId, int numOfEntriesToFetch)
        {
            _guildService.GetRankingPageForUsersGuild(contestId, numOfEntriesToFetch);
        }

        public void ParticipateInContest(string contestId)
        {
            _guildService.ParticipateInContest(contestId);
        }

        #region Event Handling
        /// <summary>
        /// Contest errors are only logged, and no message is published, so no reply message follows
        /// a failed call.
        /// </summary>
        private void OnServiceError(WebError obj)
        {
            Debug.LogErrorFormat("[Guild] {0}:{1}\nData: {2}", obj.code, obj.message, obj.data);
        }

        /// <summary>
        /// Not cached, unlike the current contests, so each call requests again.
        /// </summary>
        private void getAllActiveContests_onComplete(List<VOGuildContest> obj)
        {
            _bus.Publish(new GuildContestForParticipationReceivedMessage(this, obj.Cast<IGuildContest>().ToList()));
        }

        private void getCurrentContests_onComplete(List<VOGuildContest> obj)
        {
            // Refills the cache and clears the stale flag, so the next unforced refresh is
            // answered from memory.
            _currentContests = obj.Cast<IGuildContest>().ToList();
            _currentContestsOutdated = false;
            // Stamped with the local time the reply arrived.
            LastCurrentContestUpdate = EpochTime.NOW();
            _bus.Publish(new GuildContestReceivedMessage(this, _currentContests));
        }

        private void participateInContest_onComplete(string obj)
        {
            if (obj == "success")
            {
                _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_contest_participate_success_text"), Loca.Get("guild_contest_participate_success_title"), "icon_bestaetigen"));
                // The joined contest is now one of the guild's current contests.
                RefreshCurrentContest(true);
            }
            else
            {
                // Any reply other than "success" is read as a failure code that selects the text
                // key; a reply X picks guild_contest_participate_failed_text_X.
                _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_contest_participate_failed_text_" + obj), Loca.Get("guild_contest_participate_failed_title"), "icon_attention"));
            }
        }

        /// <summary>
        /// The page around the user's guild.
        /// </summary>
        private void getRanking_onComplete(GuildScoreResponse obj)
        {
            // Shares LastRewardsUpdate with the global ranking handler.
            LastRewardsUpdate = EpochTime.NOW();
            _bus.Publish(new GuildContestRankingReceivedMessage(this, obj.ContestId, obj.Rankings));
        }

        /// <summary>
        /// The global ranking carries every rank fetched since rank 1, so that its list pages back
        /// through them.
        /// </summary>
        private void getGlobalRanking_onComplete(GuildScoreResponse obj)
        {
            _globalRanking.AddRange(obj.Rankings);
            LastRewardsUpdate = EpochTime.NOW();
            // A copy is published, so receivers' lists don't change when later blocks are
            // appended.
            _bus.Publish(new GuildContestRankingReceivedMessage(this, obj.ContestId, _globalRanking.ToList()));
        }

        /// <summary>
        /// One popup per reward not yet redeemed; the popup manager shows them one after another.
        /// The server hands each reward out once, so its action brings the local balance in step
        /// here.
        /// </summary>
        private void getPendingContestRewards_onComplete(List<VOGuildContestReward> obj)
        {
            // Rewards already redeemed are skipped. Each remaining reward runs its action before
            // its popup is queued.
            foreach (var reward in obj.Where(r => !r.Redeemed))
            {
                reward.RewardAction.Execute();
                _bus.Publish(new ShowPopupMessage(this, typeof(GuildContestRewardsNotification), new NotificationButton[0], new GuildContestRewardsNotificationData { Reward = reward }));
            }
        }
        #endregion
    }
}
