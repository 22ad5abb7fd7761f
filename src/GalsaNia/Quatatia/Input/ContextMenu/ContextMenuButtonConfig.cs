using System;

namespace GalsaNia.Quatatia.Input.ContextMenu
{
    /// <summary>
    /// A button a module offers for an entity's context menu. Buttons with a lower Priority come
    /// first.
    /// </summary>
    public class ContextMenuButtonConfig
    {
        public string Icon { get; set; }

        public Action<ContextMenuButton> ClickDelegate { get; set; }

        public float Priority { get; set; }
    }
}
