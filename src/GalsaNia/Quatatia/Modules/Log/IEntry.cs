/*
 * Read-only view of one shown log line: its type, time, user and text.
 */
using GalsaNia.Quatatia.Helper;

namespace GalsaNia.Quatatia.Modules.Log
{
    public interface IEntry
    {
        string Type { get; }

        EpochTime Time { get; }

        string Username { get; }

        string Message { get; }
    }
}
