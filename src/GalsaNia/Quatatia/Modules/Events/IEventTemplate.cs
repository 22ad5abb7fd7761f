using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Mongo;

namespace GalsaNia.Quatatia.Modules.Events
{
    /// <summary>
    /// An event the game knows. The dates are those of the event while it runs, null otherwise.
    /// </summary>
    public interface IEventTemplate
    {
        MongoId Id { get; }

        EpochTime StartDate { get; }

        EpochTime EndDate { get; }

        EpochTime RemoveDate { get; }
    }
}
