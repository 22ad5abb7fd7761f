using System;

namespace GalsaNia.Quatatia.Input.ContextMenu
{
    /// <summary>
    /// A module that names the kind of context menu its entity opens.
    /// </summary>
    public interface IContextMenuProvider
    {
        /// <summary>
        /// The component type of the menu.
        /// </summary>
        Type ContextMenu { get; }
    }
}
