/*
 * Tracks which event template is the guild's current event, fetching it when guild news carries a
 * newer donations timestamp and writing the event's dates onto the template object supplied by the
 * event manager. Initialize subscribes to the fetch result and error, DeInitialize unsubscribes
 * and clears the active event, and a failed fetch resets the timestamp so the next news retries.
 */
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Events;
using GalsaNia.Quatatia.Modules.Guild.Backend;
using GalsaNia.Quatatia.Modules.Guild.Events;

namespace GalsaNia.Quatatia.Modules.Guild.ManagerHelper
{
    public class GuildEventManager
    {
        private GuildService _service;
        private IEventManager _eventManager;
        private VOEventTemplate _activeEvent;
        private EpochTime _lastUpdate;
        
        public GuildEventManager(GuildService service, IEventManager eventManager)
        {
            _service = service;
            _eventManager = eventManager;
        }
        
        public void Initialize()
        {
            // Starting from the current time means only news stamped after Initialize triggers a
            // fetch.
            _lastUpdate = EpochTime.NOW();
            _service.getCurrentGuildEvent.OnComplete += GetCurrentGuildEventOnOnComplete;
            _service.getCurrentGuildEvent.OnError += GetCurrentGuildEventOnOnError;
        }

        public void DeInitialize()
        {
            _service.getCurrentGuildEvent.OnComplete -= GetCurrentGuildEventOnOnComplete;
            _service.getCurrentGuildEvent.OnError -= GetCurrentGuildEventOnOnError;
            // Clearing also removes the dates written onto the template object.
            SetActiveGuildEvent(null);
        }

        public void OnGuildNewsReceived(GetGuildNewsResponse news)
        {
            // Fetches only when the timestamp is strictly newer, and records it first, so repeated
            // news with the same value sends no second request unless the first one failed.
            if (_lastUpdate < news.last_donations_update)
            {
                _lastUpdate = news.last_donations_update;
                _service.GetCurrentGuildEvent();
            }
        }

        /// <summary>
        /// The previous template's dates are set to null before switching, so a template no longer
        /// active carries no dates; passing null only clears. The event template id must be known
        /// to the event manager, since the result is cast and its dates are set directly.
        /// </summary>
        public void SetActiveGuildEvent(VOGuildEvent activeEvent)
        {
            if (_activeEvent != null)
            {
                _activeEvent.StartDate = null;
                _activeEvent.EndDate = null;
                _activeEvent.RemoveDate = null;
                _activeEvent = null;
            }

            if (activeEvent != null)
            {
                _activeEvent = (VOEventTemplate)_eventManager.GetEventTemplate(activeEvent.EventTemplateId);
                _activeEvent.StartDate = activeEvent.StartDate;
                _activeEvent.EndDate = activeEvent.EndDate;
                _activeEvent.RemoveDate = activeEvent.RemoveDate;
            }
        }

        /// <summary>
        /// A null result clears the active event.
        /// </summary>
        private void GetCurrentGuildEventOnOnComplete(VOGuildEvent obj)
        {
            SetActiveGuildEvent(obj);
        }

        private void GetCurrentGuildEventOnOnError(GalsaNia.Core.WebServices.WebError obj)
        {
            // The next news fetches the event again.
            _lastUpdate = new EpochTime(0);
        }
    }
}
