/*
 * A failed call: a code such as connection_failed or parse_error, its text, and optional JSON
 * data.
 */
namespace GalsaNia.Core.WebServices
{
    public class WebError
    {
        public string code;
        public string message;
        public string data;

        public WebError(string code, string message, string data)
        {
            this.code = code;
            this.message = message;
            this.data = data;
        }
    }
}
