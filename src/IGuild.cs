using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Mongo;

namespace GalsaNia.Quatatia.Modules.Guild
{
    public interface IGuild
    {
        MongoId Id { get; }

        string Name { get; }

        string Description { get; }

        string LanguageCode { get; }

        int CurrentLevel { get; }

        /// <summary>
        /// The number of member slots; Members never holds more.
        /// </summary>
        int MaxMembers { get; }

        IEnumerable<IGuildMember> Members { get; }

        /// <summary>
        /// Ids of the sticker packs the guild may post from.
        /// </summary>
        IEnumerable<string> UnlockedStickers { get; }
    }
}
