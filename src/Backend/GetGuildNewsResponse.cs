using GalsaNia.Quatatia.Helper;

namespace GalsaNia.Quatatia.Modules.Guild.Backend
{
    /// <summary>
    /// When each part of the user's guild last changed on the server. The park simulation carries
    /// it on every tick, and null there means the user is in no guild. The property names are the
    /// JSON names.
    /// </summary>
    public class GetGuildNewsResponse
    {
        public EpochTime last_invite_update { get; set; }

        public EpochTime last_notifications_update { get; set; }

        public EpochTime last_pinned_notifications_update { get; set; }

        public EpochTime last_donations_update { get; set; }

        public EpochTime last_contest_update { get; set; }
    }
}
