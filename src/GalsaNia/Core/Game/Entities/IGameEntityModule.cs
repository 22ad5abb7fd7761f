namespace GalsaNia.Core.Game.Entities
{
    /// <summary>
    /// A part of a game entity's behaviour.
    /// </summary>
    public interface IGameEntityModule
    {
        /// <summary>
        /// Set by the entity when the module is added to it.
        /// </summary>
        GameEntity Owner { get; set; }
    }
}
