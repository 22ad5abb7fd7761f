using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Guild.Donations;
using GalsaNia.Quatatia.Modules.Log;

namespace GalsaNia.Quatatia.Modules.Guild.ManagerHelper
{
    /// <summary>
    /// The guild's donation templates, its donations and who gave how much.
    /// </summary>
    public interface IGuildDonationManager
    {
        /// <summary>
        /// True while the held donations may differ from the server's.
        /// </summary>
        bool DonationsOutdated { get; set; }

        List<GuildDonationRankingEntry> DonationRankingEntries { get; }

        void ShowWindow();

        void ShowHistoryWindow();

        IEnumerable<IGuildDonationTemplate> GetGuildDonationTemplates();

        IEnumerable<IGuildDonation> GetActiveDonations();

        IGuildDonationTemplate GetDonationTemplate(string templateId);

        void RefreshDonations();

        void RefreshRanking();

        void RefreshRankingForDonation(string donationId);

        void Donate(IGuildDonation donation, int amount);

        void StartDonation(IGuildDonationTemplate donation);

        void RedeemDonation(IGuildDonation donation);

        Entry FormatLogEntry(VOGuildDonationLogEntry entry);
    }
}
