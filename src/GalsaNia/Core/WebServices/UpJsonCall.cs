/*
 * Binds one method of a remote service. PrepareMessage fills a WebMessage with the service name,
 * method and arguments, and the batch later calls Complete or Fail, which raise OnComplete or
 * OnError.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalsaNia.Core.WebServices
{
    /// <summary>
    /// One remote method whose reply is JSON read into T.
    /// </summary>
    public class UpJsonCall<T> : IWebCall
    {
        private readonly BaseService _service;
        private readonly string _method;

        public UpJsonCall(BaseService service, string method)
        {
            _service = service;
            _method = method;
        }

        public event Action<T> OnComplete;

        public event Action<WebError> OnError;

        public void PrepareMessage(WebMessage message, params object[] args)
        {
            message.Service = _service.ServiceName;
            message.Method = _method;
            message.Args = args;
        }

        public void Complete(JToken result, JsonSerializer serializer)
        {
            T value;
            try
            {
                // A reply that cannot be read into T becomes a parse_error failure carrying the
                // raw JSON, so OnError fires instead of OnComplete.
                value = result.ToObject<T>(serializer);
            }
            catch (JsonException e)
            {
                Fail(new WebError("parse_error", e.Message, result.ToString(Formatting.None)));
                return;
            }

            // With no listener the value is dropped.
            if (OnComplete != null)
            {
                OnComplete(value);
            }
        }

        public void Fail(WebError error)
        {
            if (OnError != null)
            {
                OnError(error);
            }
        }
    }
}
