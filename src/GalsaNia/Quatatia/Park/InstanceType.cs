namespace GalsaNia.Quatatia.Park
{
    /// <summary>
    /// Whose park is shown: the user's own (Main), or one visited as a guild member's or an
    /// applicant's.
    /// </summary>
    public enum InstanceType
    {
        Main,
        GuildMember,
        Applicant
    }
}
