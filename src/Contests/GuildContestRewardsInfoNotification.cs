/*
 * Popup listing a contest template's reward tiers and the rank of the user's guild. ProcessData
 * keeps the contest and template ids. Init fills the guild name, looks up the template, shows a
 * waiting indicator and requests a ranking page for the user's guild. When the ranking arrives,
 * the guild's own rank is found in it and the tier list is built from the template, with the
 * matching tier highlighted. The waiting indicator is then hidden.
 */
using System.Linq;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Backend;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Guild.Messages;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Services;
using UnityEngine.UI;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
    public class GuildContestRewardsInfoNotification : AbstractNotification<GuildContestRewardsInfoNotificationData>
    {
        public Text RankText;
        public Text Guildname;

        public SwipeListConfig RewardsListConfig;

        public GameObject WaitingForServer;

        /// <summary>
        /// Null if no template has the id _templateId.
        /// </summary>
        private VOGuildContestTemplate _template;
        /// <summary>
        /// Set to -1 when the guild is absent from the ranking, so no tier with a non-negative
        /// MinRank is highlighted.
        /// </summary>
        private int _currentRank;

        private SwipeListContentProvider<GuildContestRewardInfoViewModel, GuildContestRewardInfo>
          _contentProvider;

        private string _contestId;
        private string _templateId;

        private IGuildManager _guildManager;

        protected override void ProcessData(GuildContestRewardsInfoNotificationData data)
        {
            _templateId = data.TemplateId;
            _contestId = data.ContestId;
        }

        protected override void registerServices()
        {
            base.registerServices();
            _guildManager = _serviceLocator.GetService<IGuildManager>();
        }

        protected override void Init()
        {
            if (_contentProvider == null)
            {
                _contentProvider =
                  new SwipeListContentProvider<GuildContestRewardInfoViewModel, GuildContestRewardInfo>(
                    RewardsListConfig)
                  {
                      UpdateDelegate = UpdateRewardInfo,
                      ResetDelegate = ResetRewardInfo
                  };
            }

            // Subscribing before the fetch lets a reply published during the fetch still reach
            // OnRankingReceived.
            AddSubscribtionForCleanup(_bus.Subscribe<GuildContestRankingReceivedMessage>(OnRankingReceived));
            Guildname.text = _guildManager.Guild.Name;

            WaitingForServer.SetActive(true);
            _template = _guildManager.GetContestManager().GetTemplates().FirstOrDefault(t => t.Id == _templateId);
            _guildManager.GetContestManager().FetchRankingPageForUserGuild(_contestId, 14);
        }

        private void OnRankingReceived(GuildContestRankingReceivedMessage msg)
        {
            // Matches on guild id; FirstOrDefault yields null when the guild is not listed.
            var ownScore = msg.ScoreList.FirstOrDefault(r => r.GuildId == _guildManager.Guild.Id);
            _currentRank = ownScore == null ? -1 : ownScore.Rank;

            // Every tier is rebound, and UpdateRewardInfo decides the highlight from the
            // _currentRank set just above.
            _contentProvider.UpdateData(_template.RewardInfos);
            RewardsListConfig.UpdateDataProvider(_contentProvider);

            // Shows -1 when the guild was not found in the ranking.
            RankText.text = Loca.Get("popup_guild_contest_rewards_info_text", "rank", _currentRank.ToString());

            WaitingForServer.SetActive(false);
        }

        private void UpdateRewardInfo(GuildContestRewardInfoViewModel comp, GuildContestRewardInfo data, int index)
        {
            // Both bounds are inclusive: ranks 4, 5 and 10 highlight tier 4-10, and rank 1 highlights
            // a tier whose MaxRank is 1.
            comp.SetData(data, data.MinRank <= _currentRank && data.MaxRank >= _currentRank || _currentRank == 1 && _currentRank == data.MaxRank);
        }

        private void ResetRewardInfo(GuildContestRewardInfoViewModel comp, int index)
        {
            // Recycled rows get null, which hides them.
            comp.SetData(null, false);
        }
    }
}
