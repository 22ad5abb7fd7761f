/*
 * Wraps the remote park service's getPark call: GetPark builds a message carrying the user id and
 * queues it, and the reply arrives through getPark's OnComplete or OnError events.
 */
using GalsaNia.Core.WebServices;

namespace GalsaNia.Quatatia.Park
{
    /// <summary>
    /// Queues calls to the remote "park" service.
    /// </summary>
    public class ParkService : BaseService
    {
        /// <summary>
        /// InstanceManager subscribes to this call's OnComplete and OnError events.
        /// </summary>
        public readonly UpJsonCall<VOPark> getPark;

        public ParkService(IRemoteServices remoting) : base(remoting, "park")
        {
            getPark = new UpJsonCall<VOPark>(this, "getPark");
        }

        public void GetPark(string userId)
        {
            WebMessage message = RemoteServices.CreateMessage();
            getPark.PrepareMessage(message, userId);
            RemoteServices.QueueMessage(getPark, message);
        }
    }
}
