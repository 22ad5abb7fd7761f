/*
 * A window showing a contest's global guild ranking, loaded from the server page by page. Init
 * subscribes to ranking and contest messages, refreshes the current contest and asks for the first
 * INITIAL_ENTRIES_TO_FETCH ranks. Each ranking message for this contest fills the paged list and
 * hides the waiting indicator. The _fetching flag keeps to one request at a time, and each
 * next-page request works out its start rank from the selected page index.
 */
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Backend;
using GalsaNia.Quatatia.Modules.Guild.Messages;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Services;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Mongo;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
    public class GuildContestGlobalRankingNotificationData : BaseNotificationData
    {
        public string ContestId { get; set; }

        public override WindowMode WindowMode
        {
            // This window always opens as an overlay.
            get { return global::WindowMode.ShowOverlay; }
        }
    }

    public class GuildContestGlobalRankingNotification : AbstractNotification<GuildContestGlobalRankingNotificationData>
    {
        public PagedListConfig ListConfig;
        public GameObject WaitingForServer;
        public Text ContestName;
        public Text LastUpdate;

        string _contestId;

        IGuildContestManager _contestManager;
        IProductManager _productManager;

        PagedListProvider<VOGuildScore,GuildScoreViewModel> _contentProvider;

        /// <summary>
        /// True while a ranking request is outstanding; it is set before each request and cleared
        /// only when a ranking for this contest arrives.
        /// </summary>
        bool _fetching;

        /// <summary>
        /// The first request takes 15 ranks and later pages take 14 each; startRank below depends
        /// on both values.
        /// </summary>
        public const int INITIAL_ENTRIES_TO_FETCH = 15;
        public const int MAX_ENTRIES_TO_FETCH = 14;

        protected override void ProcessData(GuildContestGlobalRankingNotificationData data)
        {
            _contestId = data.ContestId;
        }

        protected override void registerServices()
        {
            base.registerServices();
            _contestManager = _serviceLocator.GetService<IGuildManager>().GetContestManager();
            _productManager = _serviceLocator.GetService<IProductManager>();
        }

        protected override void Init()
        {
            base.Init();

            // The provider is built once and reused across Init calls.
            _contentProvider = _contentProvider ?? new PagedListProvider<VOGuildScore, GuildScoreViewModel>(ListConfig)
            {
                UpdateDelegate = UpdateListEntry,
                ResetDelegate = ResetListEntry
            };

            WaitingForServer.SetActive(true);

            // OnNextPage is a plain event, so DeInit removes this handler, while the bus
            // subscriptions are handed to AddSubscribtionForCleanup instead.
            _contentProvider.OnNextPage += ContentProviderOnNextPage;
            AddSubscribtionForCleanup(_bus.Subscribe<GuildContestRankingReceivedMessage>(OnRankingReceived));
            AddSubscribtionForCleanup(_bus.Subscribe<GuildContestReceivedMessage>(OnActiveContestsRefreshed));

            _fetching = true;
            _contestManager.RefreshCurrentContest(false);
            _contestManager.GetGlobalRankingForContest(_contestId, 1, INITIAL_ENTRIES_TO_FETCH);
        }

        protected override void DeInit()
        {
            base.DeInit();

            _contentProvider.OnNextPage -= ContentProviderOnNextPage;
        }

        private void OnActiveContestsRefreshed(GuildContestReceivedMessage msg)
        {
            // First throws InvalidOperationException if no contest in the message has this id.
            var contest = msg.Contests.First(c => c.Id == _contestId);

            // Only animal contests set a title; for other contests, ContestName keeps its current
            // text.
            if(contest is AnimalContest)
            {
                ContestName.text = Loca.Get("window_guild_contest_title", "product", _productManager.GetTemplate((contest as AnimalContest).ProductId).Translation);
            }
        }

        private void OnRankingReceived(GuildContestRankingReceivedMessage msg)
        {
            // Rankings for other contests are ignored and leave _fetching set.
            if (msg.ContestId != _contestId)
                return;
           
            _contentProvider.UpdateData(msg.ScoreList,false);
            // The time shown is the manager's LastRewardsUpdate, converted to local time.
            LastUpdate.text = Loca.Get("popup_guild_contest_ranking_last_update", "time", DateUtils.MessageDateString(_contestManager.LastRewardsUpdate.DateTime.ToLocalTime()));
            WaitingForServer.SetActive(false);
            _fetching = false;
        }

        private void UpdateListEntry(GuildScoreViewModel comp, VOGuildScore data)
        {
            comp.Score = data;
        }

        private void ResetListEntry(GuildScoreViewModel comp)
        {
            comp.Score = null;
        }

        private void ContentProviderOnNextPage(object sender, EventArgs e)
        {
            // A next-page event that arrives while a request is pending is dropped, not queued.
            if (_fetching == false)
            {
                _fetching = true;
                WaitingForServer.SetActive(true);
                // Page index 0 gives 14*0 + 15 + 1 = 16, just after the first 15 ranks; index 1
                // gives 14 + 15 + 1 = 30.
                var startRank = MAX_ENTRIES_TO_FETCH * _contentProvider.Data.SelectedPageIndex + INITIAL_ENTRIES_TO_FETCH+1;

                _contestManager.GetGlobalRankingForContest(_contestId, startRank, MAX_ENTRIES_TO_FETCH);
            }
        }
    }
}
