using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalsaNia.Core.WebServices
{
    /// <summary>
    /// The side of a call that receives its reply.
    /// </summary>
    public interface IWebCall
    {
        void Complete(JToken result, JsonSerializer serializer);

        void Fail(WebError error);
    }
}
