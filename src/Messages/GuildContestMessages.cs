/*
 * Message types carrying guild contest data from their sender to bus subscribers: a ranking for
 * one contest, two lists of contests, and a list of contest templates.
 */
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Modules.Guild.Backend;
using GalsaNia.Quatatia.Modules.Guild.Contests;
using System.Collections.Generic;

namespace GalsaNia.Quatatia.Modules.Guild.Messages
{
    /// <summary>
    /// Pairs a contest id with its list of guild scores, so subscribers can tell which contest the
    /// ranking belongs to.
    /// </summary>
    public class GuildContestRankingReceivedMessage : MessageBase
    {
        public GuildContestRankingReceivedMessage(object sender, string contestId, List<VOGuildScore> scoreList) : base(sender)
        {
            ContestId = contestId;
            ScoreList = scoreList;
        }

        public string ContestId {get; private set;}

        public List<VOGuildScore> ScoreList {get; private set;}
    }


    /// <summary>
    /// Carries a list of contests behind the IGuildContest interface.
    /// </summary>
    public class GuildContestReceivedMessage : MessageBase
	{
		public GuildContestReceivedMessage(object sender, List<IGuildContest> contests) : base(sender)
		{
			Contests = contests;
		}

		public List<IGuildContest> Contests { get; private set; }
	}

    /// <summary>
    /// Same payload shape as GuildContestReceivedMessage; only the message type tells subscribers
    /// which list arrived.
    /// </summary>
    public class GuildContestForParticipationReceivedMessage : MessageBase
    {
        public GuildContestForParticipationReceivedMessage(object sender, List<IGuildContest> contests) : base(sender)
        {
            Contests = contests;
        }

        public List<IGuildContest> Contests { get; private set; }
    }


    /// <summary>
    /// Carries backend contest template objects rather than contest instances.
    /// </summary>
    public class GuildContestTemplatesReceivedMessage : MessageBase
	{
		public GuildContestTemplatesReceivedMessage(object sender, List<VOGuildContestTemplate> templates) : base (sender)
		{
			Templates = templates;
		}

		public List<VOGuildContestTemplate> Templates { get; private set; }
	}


}
