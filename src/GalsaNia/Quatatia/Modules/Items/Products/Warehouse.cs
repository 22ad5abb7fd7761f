using System;
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Quatatia.Modules.Mongo;

namespace GalsaNia.Quatatia.Modules.Items.Products
{
    /// <summary>
    /// The products the user owns, as entries of a product with a count.
    /// </summary>
    public class Warehouse
    {
        private readonly IProductManager _productManager;
        private readonly List<IUserProduct> _products;

        public Warehouse(IProductManager productManager, IEnumerable<IUserProduct> products)
        {
            _productManager = productManager;
            _products = products.ToList();
        }

        /// <summary>
        /// The entries the user has at least one of.
        /// </summary>
        public IEnumerable<IUserProduct> GetProducts()
        {
            return _products.Where(p => p.Count > 0);
        }

        /// <summary>
        /// The first entry of the product that match accepts (a null match accepts any). Without
        /// one, an empty entry is added when createIfMissing is set, and null is returned
        /// otherwise.
        /// </summary>
        public IUserProduct GetProduct(string productId, Predicate<IUserProduct> match, bool createIfMissing)
        {
            IUserProduct product = _products.FirstOrDefault(p => p.ProductTemplate.Id == productId && (match == null || match(p)));
            if (product == null && createIfMissing)
            {
                product = new VOUserProduct { ProductId = productId, ProductTemplate = _productManager.GetTemplate(productId) };
                _products.Add(product);
            }

            return product;
        }

        /// <summary>
        /// Takes amount from the entry, down to zero at most. An entry left empty stays, with its
        /// buy count, unless removeIfEmpty is set.
        /// </summary>
        public void RemoveProductById(MongoId id, int amount, bool removeIfEmpty)
        {
            IUserProduct product = _products.First(p => id == p.Id);
            product.Count = Math.Max(product.Count - amount, 0);
            if (product.Count == 0 && removeIfEmpty)
            {
                _products.Remove(product);
            }
        }
    }
}
