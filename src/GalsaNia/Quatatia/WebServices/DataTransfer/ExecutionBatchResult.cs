using Newtonsoft.Json.Linq;

namespace GalsaNia.Quatatia.WebServices.DataTransfer
{
    /// <summary>
    /// The server's result of a command it executed.
    /// </summary>
    public class ExecutionBatchResult
    {
        public bool success;
        public JObject data;
    }
}
