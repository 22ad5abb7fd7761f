using System.Collections.Generic;
using System.Linq;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Modules.Templates;

namespace GalsaNia.Quatatia.Modules.Events
{
    /// <summary>
    /// Knows the event templates the server serves. The same template object is handed out on
    /// every call, so dates written onto it are seen by everyone.
    /// </summary>
    public class EventManager : IEventManager, ITemplateRequester
    {
        private List<VOEventTemplate> _templates = new List<VOEventTemplate>();

        public IEventTemplate GetEventTemplate(MongoId id)
        {
            return _templates.FirstOrDefault(t => t.Id == id);
        }

        public ITemplateRequest GetRequest()
        {
            return new TemplateRequest<List<VOEventTemplate>>(OnTemplatesReceived, "event", "getEventTemplates");
        }

        private void OnTemplatesReceived(List<VOEventTemplate> result, bool loadedFromCache)
        {
            _templates = result;
        }
    }
}
