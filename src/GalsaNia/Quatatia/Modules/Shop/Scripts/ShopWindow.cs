/*
 * Fills the shop window from the ShopWindowAction it was opened with: the product's image, its
 * translated name and the total count the user owns. The product manager is fetched in
 * registerServices and used in Init.
 */
using System.Linq;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Windows;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Shop.Scripts
{
    /// <summary>
    /// Shows the product a ShopWindowAction searches for, and how many of it the user owns.
    /// </summary>
    public class ShopWindow : BaseWindow
    {
        public ProductImage ProductImage;
        public Text ProductName;
        public Text OwnedAmount;

        private IProductManager _productManager;

        protected override void registerServices()
        {
            base.registerServices();
            _productManager = _serviceLocator.GetService<IProductManager>();
        }

        protected override void Init()
        {
            base.Init();
            var action = WindowAction as ShopWindowAction;
            // Any other WindowAction, none at all, or an id with no template leaves product null,
            // and every field is then blanked.
            VOProductTemplate product = action == null ? null : _productManager.GetTemplate(action.SearchId);

            ProductImage.Product = product;
            ProductName.text = product == null ? string.Empty : product.Translation;
            // Sums Count over every warehouse entry of this template, so stacks of 3 and 4 show 7,
            // and owning none shows 0.
            OwnedAmount.text = product == null ? string.Empty : _productManager.GetWarehouse().GetProducts().Where(p => p.ProductTemplate.Id == product.Id).Sum(p => p.Count).ToString();
        }
    }
}
