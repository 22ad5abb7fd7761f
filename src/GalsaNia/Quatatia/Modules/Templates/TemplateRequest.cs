/*
 * Turns a server reply into a T and hands it to a callback, or records why that could not happen.
 * Complete and Fail receive the outcome of the call, and either one sets IsDone. Error stays null
 * unless Fail ran, whether it was called directly or from a parse failure.
 */
using System;
using GalsaNia.Core.WebServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalsaNia.Quatatia.Modules.Templates
{
    /// <summary>
    /// Reads the reply into T and calls back with it. The templates always come from the server,
    /// so the callback's loadedFromCache is false.
    /// </summary>
    public class TemplateRequest<T> : ITemplateRequest
    {
        private readonly Action<T, bool> _callback;

        public TemplateRequest(Action<T, bool> callback, string category, string call)
        {
            _callback = callback;
            Category = category;
            Call = call;
        }

        public string Category { get; private set; }

        public string Call { get; private set; }

        public bool IsDone { get; private set; }

        public WebError Error { get; private set; }

        public void Complete(JToken result, JsonSerializer serializer)
        {
            T value;
            try
            {
                value = result.ToObject<T>(serializer);
            }
            catch (JsonException e)
            {
                // A reply that does not fit T goes through Fail, so the callback never runs and
                // Error carries the raw JSON.
                Fail(new WebError("parse_error", e.Message, result.ToString(Formatting.None)));
                return;
            }

            // IsDone is set only after the callback returns, so if the callback throws, the
            // request stays not done.
            _callback(value, false);
            IsDone = true;
        }

        public void Fail(WebError error)
        {
            Error = error;
            IsDone = true;
        }
    }
}
