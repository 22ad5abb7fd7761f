/*
 * A notification window that lets the user pick amounts of products to donate to a guild contest.
 * Init reads the contest that ProcessData stored, builds the donatable list and hands it to a
 * swipe list. The list rows report amount changes back through AmountPagerValueChanged. Donate
 * drops non-positive amounts, runs DonateToContestCommand with the rest, and closes the window.
 */
using System.Collections.Generic;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Modules.Navigator;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Services;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using System.Linq;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
    /// <summary>
    /// Only Contest is read from this data, by ProcessData.
    /// </summary>
    public class GuildContestDonationNotificationData : BaseNotificationData
    {
        public IGuildContest Contest { get; set; }
    }

    public class GuildContestDonationNotification : AbstractNotification<GuildContestDonationNotificationData>
    {
        public SwipeListConfig ListConfig;
        
        IGuildContest _contest;
        IProductManager _productManager;

        /// <summary>
        /// Chosen amount per product id, filled as pagers change and replaced with a new dictionary
        /// on each Init.
        /// </summary>
        Dictionary<MongoId, int> _productsToDonate;
        /// <summary>
        /// Rows shown in the list. For an animal contest, a template-only entry comes first,
        /// followed by the matching warehouse products.
        /// </summary>
        List<IUserProduct> _donatableProducts;

        SwipeListContentProvider<GuildContestDonationViewModel,IUserProduct> _swipeListContentProvider;

        protected override void ProcessData(GuildContestDonationNotificationData data)
        {
            _contest = data.Contest;
        }

        protected override void registerServices()
        {
            base.registerServices();
            _productManager = _serviceLocator.GetService<IProductManager>();
        }

        protected override void Init()
        {
            _productsToDonate = new Dictionary<MongoId, int>();
            _donatableProducts = new List<IUserProduct>();
            // The provider is created once and kept across later Init calls, while both
            // collections above are rebuilt each time.
            _swipeListContentProvider = _swipeListContentProvider ?? new SwipeListContentProvider<GuildContestDonationViewModel,IUserProduct>(ListConfig)
            {
                UpdateDelegate = UpdateProduct,
                ResetDelegate = ResetProduct
            };

            if(_contest is AnimalContest)
            {
                var animalContest = (AnimalContest) _contest;
                // This entry has only a template set; GuildContestDonationViewModel shows a
                // product with a null Id as a shop button instead of a pager.
                _donatableProducts.Add(new VOUserProduct() { ProductTemplate = _productManager.GetTemplate(animalContest.ProductId) });
                foreach(var p in _productManager.GetWarehouse().GetProducts())
                {
                    // Only warehouse products whose template id equals the contest's ProductId can
                    // be donated.
                    if(p.ProductTemplate.Id == animalContest.ProductId)
                        _donatableProducts.Add(p);
                }
            }

            _swipeListContentProvider.UpdateData(_donatableProducts);

            ListConfig.UpdateDataProvider(_swipeListContentProvider);
        }

        /// <summary>
        /// Called from prefab
        /// </summary>
        public void Donate()
        {
            // Keys are copied to an array first, because removing from the dictionary while
            // enumerating its Keys would throw.
            foreach(var key in _productsToDonate.Keys.ToArray())
            {
                // A pager moved back to zero leaves an entry behind; such entries are dropped so
                // the command gets only positive amounts.
                if (_productsToDonate[key] <= 0)
                    _productsToDonate.Remove(key);
            }

            var command = new DonateToContestCommand(_contest, _productsToDonate);
            command.Execute();

            Close();
        }

        /// <summary>
        /// Called from prefab
        /// </summary>
        public void AmountPagerValueChanged(KeyValuePair<MongoId, int> valuePair)
        {
            // Later values overwrite earlier ones, so the dictionary holds the latest pager value
            // per product.
            if (_productsToDonate.ContainsKey(valuePair.Key))
            {
                _productsToDonate[valuePair.Key] = valuePair.Value;
            }
            else
            {
                _productsToDonate.Add(valuePair.Key, valuePair.Value);
            }
        }

        private void UpdateProduct(GuildContestDonationViewModel comp, IUserProduct data, int index)
        {
            // A null Id gets 0 without a lookup. Otherwise the stored amount is used, or 0 if none
            // was chosen, so a recycled row shows the earlier pick for its product.
            comp.SetData(data, (data.Id != null && _productsToDonate.ContainsKey(data.Id)) ? _productsToDonate[data.Id] : 0);
        }

        private void ResetProduct(GuildContestDonationViewModel comp, int index)
        {
            // Passing a null product makes the view model hide both of its states.
            comp.SetData(null, 0);
        }
    }
}
