using GalsaNia.Core.WebServices;

namespace GalsaNia.Quatatia.Modules.Templates
{
    /// <summary>
    /// A call without arguments to the server: Category is the remote service, Call its method.
    /// The request receives the reply itself, queued as the IWebCall of a WebMessage.
    /// </summary>
    public interface ITemplateRequest : IWebCall
    {
        string Category { get; }

        string Call { get; }

        /// <summary>
        /// True once the reply has been handed on, or the call has failed.
        /// </summary>
        bool IsDone { get; }

        /// <summary>
        /// Why the call failed; null while it has not.
        /// </summary>
        WebError Error { get; }
    }
}
