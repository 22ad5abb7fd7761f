/*
 * A window ranking guild members by their score in a contest. ProcessData turns the
 * user-id-to-score map into rank entries. Init sorts them by descending score, numbers them from
 * 1, looks up each member's name and hands the list to a paged list. The update time comes from
 * the contest manager, and the title from the product name in the data.
 */
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Backend;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Services;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
    public class GuildContestGuildRankingNotification : AbstractNotification<GuildContestGuildRankingNotificationData>
    {
        public PagedListConfig ListConfig;
        public GameObject EmptyText;
        public Text ContestName;
        public Text LastUpdate;

        private PagedListProvider<GuildContestGuildRank, GuildContestGuildRankViewModel> _contentProvider;
        private List<GuildContestGuildRank> _scores;
        private IGuildMemberManager _memberManager;
        private IGuildContestManager _contestManager;
        private string _productName;

        protected override void ProcessData(GuildContestGuildRankingNotificationData data)
        {
		  _productName = data.ProductName;
		  // A null score map gives an empty list, so Init shows the empty text.
		  if (data.GuildScores == null)
		  {
		    _scores = new List<GuildContestGuildRank>();
		    return;
		  }

		  _scores = new List<GuildContestGuildRank>(data.GuildScores.Count);

		  foreach (var key in data.GuildScores.Keys)
		  {
		    _scores.Add(new GuildContestGuildRank { UserId = key, Score = data.GuildScores[key] });
		  }
		}

	    protected override void registerServices()
	    {
	      base.registerServices();
	      _memberManager = _serviceLocator.GetService<IGuildManager>().GetMemberManager();
	      _contestManager = _serviceLocator.GetService<IGuildManager>().GetContestManager();
	    }

        protected override void Init()
        {
		  base.Init();
          // The empty text shows only when there are no scores.
          EmptyText.SetActive(_scores.Count <= 0);

          var currentRank = 1;
          // OrderByDescending is stable, so tied scores keep map order and still get distinct
          // consecutive ranks; scores 50, 30, 30 become ranks 1, 2, 3.
          _scores = _scores.OrderByDescending(e => e.Score).ToList();
          foreach (var score in _scores)
          {
            score.Rank = currentRank;
            // Usernames are looked up again from the member manager on every Init.
            score.Username = _memberManager.GetMemberByUserId(score.UserId).Username;
            currentRank++;
          }

		  // The provider is created once and reused.
		  if (_contentProvider == null)
		  {
			_contentProvider = new PagedListProvider<GuildContestGuildRank, GuildContestGuildRankViewModel>(ListConfig)
			{
			  UpdateDelegate = UpdateScore,
			  ResetDelegate = ResetScore
			};
		  }

		  _contentProvider.UpdateData(_scores, false);

          // The time shown is LastCurrentContestUpdate, whereas the global ranking window shows
          // LastRewardsUpdate.
          LastUpdate.text = Loca.Get("popup_guild_contest_ranking_last_update", "time", DateUtils.MessageDateString(_contestManager.LastCurrentContestUpdate.DateTime.ToLocalTime()));
		  ContestName.text = Loca.Get("window_guild_contest_title", "product", _productName);
      }

      private void UpdateScore(GuildContestGuildRankViewModel comp, GuildContestGuildRank data)
      {
        comp.Rank = data;
      }

      private void ResetScore(GuildContestGuildRankViewModel comp)
      {
        comp.Rank = null;
      }
    }
}
