using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Notifications;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
  public class GuildContestGuildRankingNotificationData : BaseNotificationData
  {
    /// <summary>
    /// Maps member user id to score; null gives an empty ranking.
    /// </summary>
    public Dictionary<string, int> GuildScores { get; set; }
    public string ProductName { get; set; }
  }
}
