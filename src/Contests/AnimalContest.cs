/*
 * An animal-product contest. Its Donate removes each given product amount from the local warehouse
 * and lowers the contest product's BuyCount by the same amount, never below zero.
 */
using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Core.Service;
using Newtonsoft.Json;
using System;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
    public class AnimalContest : VOGuildContest
    {
        [JsonProperty("product_id")]
        public string ProductId { get; set; }

        public override void Donate(Dictionary<MongoId,int> products)
        {
            IProductManager productManager = ServiceLocator.Instance.GetService<IProductManager>();

            foreach (var key in products.Keys)
            {
                productManager.GetWarehouse().RemoveProductById(key, products[key], false);

                var contestProduct = productManager.GetWarehouse().GetProduct(ProductId, null, false);
                // For example, with BuyCount 3 and a donation of 5, Math.Max(3 - 5, 0) leaves 0
                // rather than -2.
                contestProduct.BuyCount = Math.Max(contestProduct.BuyCount-products[key], 0);
            }
        }
    }
}
