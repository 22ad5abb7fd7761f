/*
 * Holds the data for the guild ranking popup, plus the row type that
 * GuildContestGuildRankViewModel displays.
 */
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Services;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
    public class GuildContestGuildRankingNotificationData : BaseNotificationData
    {
        /// <summary>
        /// Filled from the contest's Score dictionary by GuildContestViewModel.ShowGuildRanking.
        /// </summary>
        public Dictionary<string, int> GuildScores { get; set; }

        public string ProductName { get; set; }

        public override WindowMode WindowMode
        {
            // The popup opens as an overlay.
            get { return global::WindowMode.ShowOverlay; }
        }
    }

    public class GuildContestGuildRank
    {
        public string UserId { get; set; }
        public string Username { get; set; }
        public int Score { get; set; }
        public int Rank { get; set; }
    }
}
