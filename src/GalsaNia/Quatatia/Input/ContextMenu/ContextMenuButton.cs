using GalsaNia.Quatatia.Helper;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Input.ContextMenu
{
    /// <summary>
    /// A button of a context menu, shown as its config's icon.
    /// </summary>
    public class ContextMenuButton : MonoBehaviour
    {
        public Image Icon;

        public ContextMenuButtonConfig Config { get; private set; }

        public void Setup(ContextMenuButtonConfig config)
        {
            Config = config;
            Icon.sprite = IconUtils.GetIcon(config.Icon);
        }
    }
}
