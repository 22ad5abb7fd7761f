namespace GalsaNia.Core.WebServices
{
    /// <summary>
    /// A remote service of the server, named as the server knows it.
    /// </summary>
    public class BaseService
    {
        public BaseService(IRemoteServices remoting, string serviceName)
        {
            RemoteServices = remoting;
            ServiceName = serviceName;
        }

        public string ServiceName { get; private set; }

        protected IRemoteServices RemoteServices { get; private set; }
    }
}
