using System.Collections.Generic;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Backend;

namespace GalsaNia.Quatatia.Modules.Guild
{
    /// <summary>
    /// The contests of the user's guild. Replies arrive as the GuildContest... messages.
    /// </summary>
    public interface IGuildContestManager
    {
        /// <summary>
        /// When a contest ranking last arrived.
        /// </summary>
        EpochTime LastRewardsUpdate { get; }

        /// <summary>
        /// When the guild's current contests, with their scores, last arrived.
        /// </summary>
        EpochTime LastCurrentContestUpdate { get; }

        void ShowWindow();

        void ShowParticipationWindow();

        List<VOGuildContestTemplate> GetTemplates();

        /// <summary>
        /// Publishes the contests the guild takes part in; they are fetched when forced or changed
        /// since the last fetch.
        /// </summary>
        void RefreshCurrentContest(bool force);

        /// <summary>
        /// Publishes the contests open for participation.
        /// </summary>
        void RefreshAllActiveContests();

        /// <summary>
        /// Fetches the rewards the user's guild won, and shows each one.
        /// </summary>
        void RefreshHighScore();

        void GetGlobalRankingForContest(string contestId, int startRank, int numOfEntriesToFetch);

        void FetchRankingPageForUserGuild(string contestId, int numOfEntriesToFetch);

        void ParticipateInContest(string contestId);
    }
}
