/*
 * Wraps the remote "product" service: getWarehouse is the call object whose OnComplete and OnError
 * listeners get the reply, and GetWarehouse builds a message for that call and queues it, so
 * listeners should be attached before calling it.
 */
using System.Collections.Generic;
using GalsaNia.Core.WebServices;

namespace GalsaNia.Quatatia.Modules.Items.Products
{
    /// <summary>
    /// Queues calls to the remote "product" service.
    /// </summary>
    public class ProductService : BaseService
    {
        public readonly UpJsonCall<List<VOUserProduct>> getWarehouse;

        public ProductService(IRemoteServices remoting) : base(remoting, "product")
        {
            getWarehouse = new UpJsonCall<List<VOUserProduct>>(this, "getWarehouse");
        }

        public void GetWarehouse()
        {
            WebMessage message = RemoteServices.CreateMessage();
            getWarehouse.PrepareMessage(message);
            RemoteServices.QueueMessage(getWarehouse, message);
        }
    }
}
