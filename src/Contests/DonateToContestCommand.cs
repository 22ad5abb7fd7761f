using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.Payment;
using GalsaNia.Quatatia.Payment.Requests;
using GalsaNia.Quatatia.Services;
using GalsaNia.Quatatia.WebServices.DataTransfer;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
    /// <summary>
    /// Gives warehouse entries to a contest. They leave the warehouse at once; the server learns of
    /// the donation through the payment manager, as a request that costs nothing.
    /// </summary>
    public class DonateToContestCommand
    {
        private readonly IGuildContest _contest;
        private readonly Dictionary<MongoId, int> _products;

        /// <summary>
        /// products holds the amount to give per warehouse entry id.
        /// </summary>
        public DonateToContestCommand(IGuildContest contest, Dictionary<MongoId, int> products)
        {
            _contest = contest;
            _products = products;
        }

        /// <summary>
        /// Sends nothing when no amount was chosen.
        /// </summary>
        public void Execute()
        {
            if (_products.Count == 0)
            {
                return;
            }

            ServiceLocator.Instance.GetService<IPaymentManager>().ExecuteRequest(new DonateToContestRequest(_contest, _products));
        }

        private class DonateToContestRequest : BasePaymentRequest<DonateToContestRequest>
        {
            private readonly IGuildContest _contest;
            private readonly Dictionary<MongoId, int> _products;

            public DonateToContestRequest(IGuildContest contest, Dictionary<MongoId, int> products) : base(new VOPrice(0, Currency.Default))
            {
                _contest = contest;
                _products = products;
                _batchType = BatchType.Instant;
            }

            public override string CommandName
            {
                get { return "donateToContest"; }
            }

            protected override void ExecuteCommand()
            {
                base.ExecuteCommand();
                _contest.Donate(_products);
            }

            protected override void AddTransferData(Dictionary<string, object> data)
            {
                base.AddTransferData(data);
                data.Add("contest_id", (string)_contest.Id);
                data.Add("products", _products.ToDictionary(p => (string)p.Key, p => p.Value));
            }

            public override void ActionDone(ExecutionBatchResult result)
            {
                base.ActionDone(result);
                // The donation raised the guild's score, so the contests are fetched again.
                ServiceLocator.Instance.GetService<IGuildManager>().GetContestManager().RefreshCurrentContest(true);
            }

            public override void ActionFailed(ExecutionBatchResult result)
            {
                // The reason picks the text: reason "x" uses "guild_contest_donation_failed_text_x".
                _messageBus.Publish<ShowPopupMessage>(new ShowTextMessage(this,
                    Loca.Get("guild_contest_donation_failed_text_" + result.data.Value<string>("reason")),
                    Loca.Get("guild_contest_donation_failed_title"), "icon_attention"));
                // The cards left the warehouse at once; it is fetched again to give them back.
                ServiceLocator.Instance.GetService<ProductService>().GetWarehouse();
                ServiceLocator.Instance.GetService<IGuildManager>().GetContestManager().RefreshCurrentContest(true);
            }
        }
    }
}
