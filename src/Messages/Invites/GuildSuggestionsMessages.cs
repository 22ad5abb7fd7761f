/*
 * Messages about guild invites and suggestions. Three carry nothing beyond the sender, one carries
 * a list of guild suggestion results, and one carries a user id with a callback.
 */
using System.Collections.Generic;
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Modules.Guild.Backend;

namespace GalsaNia.Quatatia.Modules.Guild.Messages.Invites
{
    public class AllApplicantGuildInvitesReceivedMessage : MessageBase
    {
        public AllApplicantGuildInvitesReceivedMessage(object sender) : base(sender)
        {
        }
    }

    public class AllGuildInvitesReceivedMessage : MessageBase
    {
        public AllGuildInvitesReceivedMessage(object sender) : base(sender)
        {
        }
    }

    public class GuildSuggestionsReceivedMessage : MessageBase
    {
        public GuildSuggestionsReceivedMessage(object sender, List<GuildSuggestionResult> guilds) : base(sender)
        {
            Guilds = guilds;
        }

        public List<GuildSuggestionResult> Guilds { get; private set; }
    }

    public class NewGuildInvitesAvailableMessage : MessageBase
    {
        public NewGuildInvitesAvailableMessage(object sender) : base(sender)
        {
        }
    }

    /// <summary>
    /// Carries a user id and a callback action; the constructor stores both unchanged.
    /// </summary>
    public class SwitchToApplicantParkMessage : MessageBase
    {
		public SwitchToApplicantParkMessage(object sender, string userId, System.Action callback) : base(sender)
		{
			UserId = userId;
            Callback = callback;
		}

		public string UserId { get; private set; }

        public System.Action Callback { get; private set; }
    }
}
