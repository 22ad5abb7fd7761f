using System.Collections.Generic;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Mongo;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
    /// <summary>
    /// A contest guilds compete in. Its JSON "type" names the class that reads it.
    /// </summary>
    public interface IGuildContest
    {
        MongoId Id { get; }

        string TemplateId { get; }

        EpochTime EndDate { get; }

        string RewardProductId { get; }

        /// <summary>
        /// The character that presents the contest, as an icon name.
        /// </summary>
        string Provider { get; }

        /// <summary>
        /// The guild's points, keyed by the user id of the member who earned them.
        /// </summary>
        Dictionary<string, int> Score { get; }

        /// <summary>
        /// Takes the given amounts, keyed by warehouse entry id, out of the user's stock.
        /// </summary>
        void Donate(Dictionary<MongoId, int> products);
    }
}
