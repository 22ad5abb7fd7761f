/*
 * Keeps the client-side state of guild donations: the templates handed to Initialize, the running
 * donations from the last refresh, and the latest guild-wide ranking. Requests go out through
 * GuildService with the current guild's id, and their results come back on the OnComplete handlers
 * subscribed in Initialize, which store data and publish bus messages so views can react.
 * DonationsOutdated works as a dirty flag: start and redeem results and newer notification
 * timestamps set it, and a completed refresh clears it. Initialize must run before the query
 * methods, and DeInitialize removes the handlers and drops the cached donations and ranking.
 */
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Backend;
using GalsaNia.Quatatia.Modules.Guild.Donations;
using GalsaNia.Quatatia.Modules.Guild.Donations.Messages;
using GalsaNia.Quatatia.Modules.Guild.Donations.Scripts;
using GalsaNia.Quatatia.Modules.Log;
using GalsaNia.Quatatia.Payment;
using GalsaNia.Quatatia.Services;

namespace GalsaNia.Quatatia.Modules.Guild.ManagerHelper
{
    public class GuildDonationManager : IGuildDonationManager
    {
        /// <summary>
        /// Within this class it is cleared only by a refresh result, so callers can check it to
        /// decide when RefreshDonations is needed.
        /// </summary>
        public bool DonationsOutdated { get; set; }

        private IMessageBus _bus;
        private GuildService _guildService;
        private IGuildManager _guildManager;
        private List<VOGuildDonationTemplate> _templates;
        private List<VOGuildDonation> _currentDonations;
        private IPaymentManager _payment;
        /// <summary>
        /// Null after Initialize, so the first news received always marks donations outdated.
        /// </summary>
        private EpochTime _lastUpdate;
        /// <summary>
        /// Starts as an empty list so it can be read before any ranking arrives; DeInitialize sets
        /// it to null.
        /// </summary>
        public List<GuildDonationRankingEntry> DonationRankingEntries { get; private set; }
        
        public GuildDonationManager(IMessageBus messageBus, GuildService service, IGuildManager manager, IPaymentManager payment, IGuildDonationHistory history)
        {
            _bus = messageBus;
            _guildService = service;
            _guildManager = manager;
            _payment = payment;
            
            DonationRankingEntries = new List<GuildDonationRankingEntry>(0);
        }

        public void Initialize(GetGuildTemplatesResponse templates)
        {
            DonationsOutdated = true;
            _templates = templates.DonationTemplates;
            // Each subscription here has a matching removal in DeInitialize; calling Initialize
            // twice without DeInitialize in between would add every handler again, so each result
            // would be handled twice.
            _guildService.refreshDonations.OnComplete += RefreshDonationsOnComplete;
            _guildService.getGuildDonationRanking.OnComplete += GetGuildDonationRankingOnComplete;
            _guildService.startDonation.OnComplete += StartDonationOnComplete;
            _guildService.redeemDonation.OnComplete += RedeemDonationOnComplete;
            _guildService.getGuildDonationRankingForDonation.OnComplete += GetGuildDonationRankingForDonationOnComplete;
            _lastUpdate = null;
        }

        public void DeInitialize()
        {
            _guildService.refreshDonations.OnComplete -= RefreshDonationsOnComplete;
            _guildService.getGuildDonationRanking.OnComplete -= GetGuildDonationRankingOnComplete;
            _guildService.startDonation.OnComplete -= StartDonationOnComplete;
            _guildService.redeemDonation.OnComplete -= RedeemDonationOnComplete;
            _guildService.getGuildDonationRankingForDonation.OnComplete -= GetGuildDonationRankingForDonationOnComplete;
            _currentDonations = null;
            DonationRankingEntries = null;
        }

        /// <summary>
        /// Of these handlers, only a redeem result also reloads the guild via GetGuild; the
        /// donation list itself is only marked outdated, not refetched.
        /// </summary>
        private void RedeemDonationOnComplete(GuildDonationResult result)
        {
            DonationsOutdated = true;
            _guildService.GetGuild();
            _bus.Publish(new DonationRedeemedMessage(this, result.DonationId, result.Result));
        }

        private void StartDonationOnComplete(GuildDonationResult result)
        {
            DonationsOutdated = true;
            _bus.Publish(new DonationStartedMessage(this, result.DonationId, result.Result));
        }

        /// <summary>
        /// The service's list becomes the cache directly; GetActiveDonations and
        /// GetActiveDonationForTemplate read from it.
        /// </summary>
        private void RefreshDonationsOnComplete(List<VOGuildDonation> donations)
        {
            _currentDonations = donations;
            DonationsOutdated = false;
            _bus.Publish(new DonationsChangedMessage(this));
        }
        
        private void GetGuildDonationRankingOnComplete(List<GuildDonationRankingEntry> entries)
        {
            DonationRankingEntries = entries;
            _bus.Publish(new DonationRankingChangedMessage(this, entries));
        }

        /// <summary>
        /// Per-donation rankings are not cached here, only published together with their donation
        /// id.
        /// </summary>
        private void GetGuildDonationRankingForDonationOnComplete(DonationRankingForDonationResponse response)
        {
            _bus.Publish(new DonationRankingForDonationChangedMessage(this, response.Entries, response.DonationId));
        }

        public void OnGuildNewsReceived(GetGuildNewsResponse news)
        {
            // Equal timestamps change nothing: with a stored 100, news at 100 is ignored, while
            // news at 120 stores 120 and marks donations outdated.
            if (_lastUpdate == null || _lastUpdate < news.last_notifications_update)
            {
                _lastUpdate = news.last_notifications_update;
                DonationsOutdated = true;
            }
        }

        public void ShowWindow()
        {
            _bus.Publish(new Navigate(this, typeof(GuildDonationRankingWindow), NavigateAction.Show, WindowMode.ShowOverlay));
        }

        public void ShowHistoryWindow()
        {
            _bus.Publish(new Navigate(this, typeof(GuildDonationHistoryWindow), NavigateAction.Show, WindowMode.ShowOverlay));
        }

        /// <summary>
        /// Yields lazily; the count is read when enumeration starts, so the template list must not
        /// shrink while a caller is enumerating.
        /// </summary>
        public IEnumerable<IGuildDonationTemplate> GetGuildDonationTemplates()
        {
            int count = _templates.Count;
            for (int i = 0; i < count; i++)
            {
                yield return _templates[i];
            }
        }

        /// <summary>
        /// Reads the list stored by the last refresh result, so a refresh must have completed
        /// before this is enumerated.
        /// </summary>
        public IEnumerable<IGuildDonation> GetActiveDonations()
        {
            int count = _currentDonations.Count;
            for (int i = 0; i < count; i++)
            {
                yield return _currentDonations[i];
            }
        }

        /// <summary>
        /// Matches on template id and returns null when no running donation uses the template.
        /// </summary>
        public IGuildDonation GetActiveDonationForTemplate(IGuildDonationTemplate template)
        {
            return _currentDonations.FirstOrDefault(e => e.TemplateId == template.Id);
        }

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public IGuildDonationTemplate GetDonationTemplate(string templateId)
        {
            return _templates.FirstOrDefault(e => e.Id == templateId);
        }

        /// <summary>
        /// The result arrives in RefreshDonationsOnComplete; the guild manager must already hold a
        /// guild for its id to be read.
        /// </summary>
        public void RefreshDonations()
        {
            _guildService.RefreshDonations(_guildManager.Guild.Id);
        }

        public void RefreshRanking()
        {
            _guildService.GetGuildDonationRanking(_guildManager.Guild.Id);
        }
        
        public void RefreshRankingForDonation(string donationId)
        {
            _guildService.GetGuildDonationRankingForDonation(_guildManager.Guild.Id, donationId);
        }

        /// <summary>
        /// Looks up the donation's template with First, which throws if none matches, and prices
        /// the amount in that template's currency, e.g. 50 becomes a price of 50 in the template's
        /// currency.
        /// </summary>
        public void Donate(IGuildDonation donation, int amount)
        {
            IGuildDonationTemplate template = _templates.First(e => e.Id == donation.TemplateId);

            DonateRequest request = new DonateRequest(donation, new VOPrice((uint)amount, template.Currency));
            
            request.ShowConfirmationPopup(Loca.Get("guild_donate_title"),
                                     Loca.Get("guild_donate_content"),
                                     okClick: notification =>
                                     {
                                         // Payment runs only when the player confirms with OK;
                                         // closing the popup any other way sends nothing.
                                         _payment.ExecuteRequest(request);
                                     });
        }

        public void StartDonation(IGuildDonationTemplate donation)
        {
            _guildService.StartDonation(donation.Id, _guildManager.Guild.Id);
        }

        public void RedeemDonation(IGuildDonation donation)
        {
            _guildService.RedeemDonation(donation.Id, _guildManager.Guild.Id);
        }

        /// <summary>
        /// Every entry type needs a member_username parameter; types other than the three handled
        /// below keep Message unset.
        /// </summary>
        public Entry FormatLogEntry(VOGuildDonationLogEntry entry)
        {
            string username = entry.Params["member_username"].ToString();

            Entry e = new Entry
                      {
                          Type = entry.Type,
                          Time = entry.Time,
                          Username = username
                      };

            switch (entry.Type)
            {
                case "donated":
                    // amount and currency are read only for donated entries; the currency is
                    // localized under "currency_" plus its value, e.g. a value of coins uses the
                    // key currency_coins.
                    int amount = entry.Params["amount"].ToObject<int>();
                    string currency = entry.Params["currency"].ToString();
                    // The donation template id itself serves as the localization key for the
                    // description.
                    e.Message = Loca.Get("log_guild_donation_donated", "amount", amount.ToString(), "currency", Loca.Get("currency_" + currency), "description", Loca.Get(entry.DonationTemplateId));
                    break;
                case "started":
                    e.Message = Loca.Get("log_guild_donation_started", "description", Loca.Get(entry.DonationTemplateId));
                    break;
                case "redeemed":
                    e.Message = Loca.Get("log_guild_donation_redeemed", "description", Loca.Get(entry.DonationTemplateId));
                    break;
            }

            return e;
        }
    }
}
