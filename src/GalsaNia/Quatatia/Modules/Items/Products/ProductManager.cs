/*
 * Holds product templates, which arrive as the reply to the template request it supplies, and the
 * user's warehouse, fetched from the product service during initialization. The warehouse reply
 * links each entry to its template by product id and only then marks the manager initialized, so
 * an entry whose template has not yet arrived gets null. DeInitializeSelf detaches the listeners
 * that InitializeSelf attached.
 */
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Application;
using GalsaNia.Core.Messages;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.Modules.Templates;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Items.Products
{
    /// <summary>
    /// Knows the product templates, which come with the start's requests, and the user's
    /// warehouse, which is fetched on initialization.
    /// </summary>
    public class ProductManager : InitializableService, IProductManager, ITemplateRequester
    {
        private readonly ProductService _service;
        private Dictionary<string, VOProductTemplate> _templates = new Dictionary<string, VOProductTemplate>();
        private Warehouse _warehouse;

        public ProductManager(IMessageBus messageBus, ProductService service) : base(messageBus)
        {
            _service = service;
            // Starts empty so GetWarehouse returns a usable warehouse before the server replies.
            _warehouse = new Warehouse(this, new IUserProduct[0]);
        }

        public VOProductTemplate GetTemplate(string id)
        {
            VOProductTemplate template;
            return _templates.TryGetValue(id, out template) ? template : null;
        }

        public Warehouse GetWarehouse()
        {
            return _warehouse;
        }

        public ITemplateRequest GetRequest()
        {
            // The reply of the product service's getProductTemplates call goes to
            // OnTemplatesReceived.
            return new TemplateRequest<List<VOProductTemplate>>(OnTemplatesReceived, "product", "getProductTemplates");
        }

        protected override void InitializeSelf()
        {
            _service.getWarehouse.OnComplete += GetWarehouseOnComplete;
            _service.getWarehouse.OnError += OnServiceError;
            _service.GetWarehouse();
        }

        protected override void DeInitializeSelf()
        {
            _service.getWarehouse.OnComplete -= GetWarehouseOnComplete;
            _service.getWarehouse.OnError -= OnServiceError;
        }

        private void OnTemplatesReceived(List<VOProductTemplate> result, bool loadedFromCache)
        {
            // Replaces every template held; a reply with a duplicate id makes ToDictionary throw.
            _templates = result.ToDictionary(t => t.Id);
        }

        private void GetWarehouseOnComplete(List<VOUserProduct> products)
        {
            foreach (VOUserProduct product in products)
            {
                product.ProductTemplate = GetTemplate(product.ProductId);
            }

            // A new object, so a warehouse taken earlier from GetWarehouse keeps its old entries.
            _warehouse = new Warehouse(this, products);
            IsInitializedSelf = true;
        }

        private void OnServiceError(WebError error)
        {
            // Only logged; IsInitializedSelf stays unset.
            Debug.LogErrorFormat("[Product] {0}:{1}\nData: {2}", error.code, error.message, error.data);
        }
    }
}
