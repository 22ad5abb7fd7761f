namespace GalsaNia.Quatatia.Modules.Templates
{
    /// <summary>
    /// A service that needs data from the server before it is initialized. The start runs every
    /// requester's request and initializes the services once every reply is in.
    /// </summary>
    public interface ITemplateRequester
    {
        ITemplateRequest GetRequest();
    }
}
