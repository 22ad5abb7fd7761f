using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Application;
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Services;
using GalsaNia.Quatatia.User;

namespace GalsaNia.Quatatia.Modules.Log
{
    /// <summary>
    /// A log fetched from the server page by page. An entry's type is its category + "_" + sub
    /// type, and its text the text under LocaPrefix + that type, filled with the entry's data.
    /// </summary>
    public abstract class BaseLog : InitializableService
    {
        protected List<Entry> _log;
        protected readonly UserService _userService;

        protected BaseLog(IMessageBus messageBus, UserService userService) : base(messageBus)
        {
            _userService = userService;
        }

        public string LocaPrefix { get; protected set; }

        public IEnumerable<Entry> Entries
        {
            get { return _log ?? Enumerable.Empty<Entry>(); }
        }

        /// <summary>
        /// Asks for count entries older than timestamp (milliseconds; -1 for the newest) of the
        /// filtered sub types. fullRefresh replaces the held entries with the reply.
        /// </summary>
        public abstract void GetLog(IEnumerable<string> filters, long timestamp = -1, int count = 20, bool fullRefresh = false);

        public void ClearLog()
        {
            _log = null;
        }

        protected override void InitializeSelf()
        {
            IsInitializedSelf = true;
        }

        protected void ProcessLogResponse(VOLogResponse response)
        {
            foreach (VOLogEntry logEntry in response.Logs)
            {
                Dictionary<string, string> data = PreprocessLogEntryData(logEntry.Category, logEntry.Type, logEntry.Data ?? new Dictionary<string, string>());
                string type = logEntry.Category + "_" + logEntry.Type;
                _log.Add(new Entry
                {
                    Type = type,
                    Time = logEntry.Time,
                    Username = logEntry.Username,
                    Message = Loca.Get(LocaPrefix + type, data.SelectMany(d => new[] { d.Key, d.Value }).ToArray())
                });
            }
        }

        protected virtual Dictionary<string, string> PreprocessLogEntryData(string category, string type, Dictionary<string, string> data)
        {
            return data;
        }
    }
}
