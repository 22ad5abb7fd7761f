using GalsaNia.Quatatia.Helper;

namespace GalsaNia.Quatatia.Modules.Log
{
    /// <summary>
    /// One log line as it is shown.
    /// </summary>
    public class Entry : IEntry
    {
        public string Type { get; set; }

        public EpochTime Time { get; set; }

        public string Username { get; set; }

        public string Message { get; set; }
    }
}
