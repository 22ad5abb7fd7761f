namespace GalsaNia.Quatatia.Modules.Guild
{
    /// <summary>
    /// Roles rank upward in declaration order, so a role compares with >= against the lowest role
    /// allowed to do something. The server sends and receives the number.
    /// </summary>
    public enum GuildMemberRole
    {
        Member,
        Officer,
        CoLead,
        Lead
    }
}
