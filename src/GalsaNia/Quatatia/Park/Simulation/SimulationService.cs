using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.Modules.Guild.Backend;

namespace GalsaNia.Quatatia.Park.Simulation
{
    /// <summary>
    /// Queues the calls of the park simulation; the guild news come from the remote "guild"
    /// service.
    /// </summary>
    public class SimulationService : BaseService
    {
        public readonly UpJsonCall<GetGuildNewsResponse> getGuildNews;

        public SimulationService(IRemoteServices remoting) : base(remoting, "guild")
        {
            getGuildNews = new UpJsonCall<GetGuildNewsResponse>(this, "getGuildNews");
        }

        public void GetGuildNews()
        {
            WebMessage message = RemoteServices.CreateMessage();
            getGuildNews.PrepareMessage(message);
            RemoteServices.QueueMessage(getGuildNews, message);
        }
    }
}
