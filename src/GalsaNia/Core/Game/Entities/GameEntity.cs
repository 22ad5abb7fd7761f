using System.Collections.Generic;
using System.Linq;

namespace GalsaNia.Core.Game.Entities
{
    /// <summary>
    /// A thing in the park, such as a building, made of its modules.
    /// </summary>
    public class GameEntity
    {
        private readonly List<IGameEntityModule> _modules = new List<IGameEntityModule>();

        public void AddModule(IGameEntityModule module)
        {
            module.Owner = this;
            _modules.Add(module);
        }

        /// <summary>
        /// The modules that are a T, in the order they were added.
        /// </summary>
        public IEnumerable<T> GetModules<T>()
        {
            return _modules.OfType<T>();
        }
    }
}
