using GalsaNia.Quatatia.Modules.Mongo;

namespace GalsaNia.Quatatia.Modules.Events
{
    public interface IEventManager
    {
        /// <summary>
        /// Null for an id the server did not send.
        /// </summary>
        IEventTemplate GetEventTemplate(MongoId id);
    }
}
