using GalsaNia.Quatatia.Modules.Items.Products;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Animals.Scripts
{
    /// <summary>
    /// Shows an animal card the user owns by the animal's name.
    /// </summary>
    public class AnimalUserProductView : MonoBehaviour
    {
        public Text Name;

        private IUserProduct _product;

        public IUserProduct Product
        {
            get { return _product; }
            set
            {
                _product = value;
                Name.text = value == null ? string.Empty : value.ProductTemplate.Translation;
            }
        }
    }
}
