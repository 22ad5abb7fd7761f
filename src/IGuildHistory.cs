using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Log;

namespace GalsaNia.Quatatia.Modules.Guild
{
    /// <summary>
    /// The guild's log, fetched page by page. Each log category is served by the provider
    /// registered for it.
    /// </summary>
    public interface IGuildHistory
    {
        IEnumerable<IEntryDataProvider> Providers { get; }

        IEnumerable<Entry> Entries { get; }

        void RegisterEntryDataProvider(IEntryDataProvider provider);

        void GetLog(IEnumerable<string> filters, long timestamp, int count, bool fullRefresh);

        void ClearLog();
    }
}
