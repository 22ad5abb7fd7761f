/*
 * One row of the donation list. It shows either an owned product with an amount pager, or a shop
 * button for the contest product. SetData stores the product and starting amount, then redraws.
 * Pager changes and the shop button reach the owning window through SendMessageUpwards, naming its
 * AmountPagerValueChanged and Close methods.
 */
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Modules.Animals.Scripts;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Modules.Navigator;
using GalsaNia.Quatatia.Modules.Shop.Scripts;
using GalsaNia.Scripts.Components;
using GalsaNia.Quatatia.Services;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
    public class GuildContestDonationViewModel : ViewModelBehavior
    {
        public GameObject Base;
        public GameObject ShopState;
        public AmountPager Pager;
        [Header("Shop")]
        public Text ShopText;
        [Header("Animal")]
        public ProductImage ProductImage;
        public AnimalUserProductView AnimalView;
        public Text MaxAmount;

        IUserProduct _product;
        int _initCurrentAmount;
        bool _isShopButton;

        public void SetData(IUserProduct product, int currentAmount)
        {
            _product = product;
            _initCurrentAmount = currentAmount;

            // A non-null product with a null Id turns the row into a shop button; a null product
            // hides the row entirely.
            _isShopButton = product != null && product.Id == null;

            Refresh();
        }

        void Refresh()
        {
            if (_product == null)
            {
                Base.SetActive(false);
                ShopState.SetActive(false);
                return;
            }

            if (!_isShopButton)
            {
                Base.SetActive(true);
                ShopState.SetActive(false);

                // The pager is capped at the owned count, and the label shows that count with an
                // "x", so 4 owned gives "4x".
                Pager.MaxAmount = _product.Count;
                Pager.CurrentAmount = _initCurrentAmount;

                ProductImage.Product = _product.ProductTemplate;
                AnimalView.Product = _product;

                MaxAmount.text = _product.Count + "x";
            }
            else
            {
                Base.SetActive(false);
                ShopState.SetActive(true);

                // The localized text gets the product's translated name in its "product" slot.
                ShopText.text = Loca.Get("guild_contest_donation_goto_shop", "product", _product.ProductTemplate.Translation);
            }
        }

        public void OnPagerUpdated()
        {
            // SendMessageUpwards calls AmountPagerValueChanged on this object and its ancestors,
            // passing this row's product id and the new amount.
            SendMessageUpwards("AmountPagerValueChanged", new KeyValuePair<MongoId, int>(_product.Id, Pager.CurrentAmount));
        }

        public void GotoShop()
        {
            // The enclosing window is closed first; then the shop opens as an overlay, searching
            // for this product's template id.
            SendMessageUpwards("Close");

            _bus.Publish(new Navigate(this, typeof(ShopWindow), NavigateAction.Show, WindowMode.ShowOverlay, new ShopWindowAction { SearchId = _product.ProductTemplate.Id }));
        }
    }
}
