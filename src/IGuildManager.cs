using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Payment;

namespace GalsaNia.Quatatia.Modules.Guild
{
    /// <summary>
    /// The user's guild and the managers of its parts.
    /// </summary>
    public interface IGuildManager
    {
        /// <summary>
        /// Null while the user is in no guild.
        /// </summary>
        IGuild Guild { get; }

        /// <summary>
        /// The user's own entry among the guild's members.
        /// </summary>
        IGuildMember UserMember { get; }

        IGuildInviteManager GetInviteManager();

        IGuildDonationManager GetDonationManager();

        IGuildContestManager GetContestManager();

        IGuildNotificationManager GetNotificationManager();

        IGuildMemberManager GetMemberManager();

        void ShowOverviewWindow();

        void ShowHistoryWindow();

        /// <summary>
        /// Asks the user to confirm, then pays; OnPaymentResult gets whether the payment went out.
        /// </summary>
        void CreateGuild(string languageCode, string name, Currency currency, System.Action<bool> OnPaymentResult = null);

        void SetGuildData(string guildId, string leadMemberId, string guildName, string languageCode);

        void SetDescriptionAndLanguage(string description, string languageCode);

        void OnUserLeftGuild();
    }
}
