using System.Collections.Generic;

namespace GalsaNia.Quatatia.Modules.Log
{
    /// <summary>
    /// One page of a log from the server.
    /// </summary>
    public interface ILogResponse<T>
    {
        List<T> Logs { get; }
    }
}
