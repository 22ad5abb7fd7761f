using GalsaNia.Quatatia.Helper;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Items.Products
{
    /// <summary>
    /// Shows a product's icon, named "icon_" and the product id.
    /// </summary>
    public class ProductImage : MonoBehaviour
    {
        public Image Image;

        private VOProductTemplate _product;

        public VOProductTemplate Product
        {
            get { return _product; }
            set
            {
                _product = value;
                Image.sprite = value == null ? null : IconUtils.GetIcon("icon_" + value.Id);
            }
        }
    }
}
