using System.Collections.Generic;

namespace GalsaNia.Quatatia.Input.ContextMenu
{
    /// <summary>
    /// A module that offers buttons for its entity's context menu.
    /// </summary>
    public interface IContextMenuButtonProvider
    {
        /// <summary>
        /// True when the menu is not to open for a tap the entity has already handled.
        /// </summary>
        bool AvoidContextMenuWhenHandled { get; }

        /// <summary>
        /// The buttons to show now; asked each time the menu opens.
        /// </summary>
        IEnumerable<ContextMenuButtonConfig> GetButtonConfig();
    }
}
