using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Payment;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Notifications.Scripts
{
    /// <summary>
    /// Shows a price: its amount and the icon of its currency. Without a price it is hidden.
    /// </summary>
    public class PriceDisplayConfig : MonoBehaviour
    {
        public Text Amount;
        public Image CurrencyIcon;

        private IPrice _price;

        public IPrice Price
        {
            get { return _price; }
            set
            {
                _price = value;
                gameObject.SetActive(_price != null);
                if (_price != null)
                {
                    Amount.text = StringUtils.FormatNumber(_price.Amount);
                    CurrencyIcon.sprite = IconUtils.GetIcon(Icons.GetIconForCurrency(_price.Currency));
                }
            }
        }
    }
}
