using System.Collections.Generic;

namespace GalsaNia.Quatatia.Modules.Log
{
    /// <summary>
    /// Serves one category of log entries: its sub types, and their data before it is shown.
    /// </summary>
    public interface IEntryDataProvider
    {
        string Category { get; }

        string[] SubTypes { get; }

        Dictionary<string, string> PreprocessEntryData(string subType, Dictionary<string, string> data);
    }
}
