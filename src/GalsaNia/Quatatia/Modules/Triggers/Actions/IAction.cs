namespace GalsaNia.Quatatia.Modules.Triggers.Actions
{
    /// <summary>
    /// Something the game does for the user, such as granting a reward.
    /// </summary>
    public interface IAction
    {
        void Execute();
    }
}
