namespace GalsaNia.Quatatia.Modules.Guild.Notification
{
    /// <summary>
    /// Members write the two user types; the server writes the others when something happens in
    /// the guild, naming the member concerned in user_name. The server sends and receives the
    /// number.
    /// </summary>
    public enum GuildNotificationType
    {
        UserMessage = 0,
        UserSticker = 1,
        MemberJoined = 2,
        MemberLeft = 3,
        MemberRemoved = 4,
        LeadChanged = 5,
        DonationStarted = 6,
        DonationRedeemed = 7,
        ContestJoined = 8
    }
}
