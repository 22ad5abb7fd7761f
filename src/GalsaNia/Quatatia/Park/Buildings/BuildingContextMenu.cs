using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Quatatia.Input.ContextMenu;
using UnityEngine;

namespace GalsaNia.Quatatia.Park.Buildings
{
    /// <summary>
    /// The context menu of a building: the buttons its modules offer, lowest priority first.
    /// </summary>
    public class BuildingContextMenu : MonoBehaviour
    {
        private readonly List<ContextMenuButton> _buttons = new List<ContextMenuButton>();

        public IList<ContextMenuButton> Buttons
        {
            get { return _buttons; }
        }

        /// <summary>
        /// Opens the menu with the buttons the entity's modules offer now.
        /// </summary>
        public void Show(GameEntity entity)
        {
            Hide();
            gameObject.SetActive(true);

            IEnumerable<ContextMenuButtonConfig> configs = entity.GetModules<IContextMenuButtonProvider>()
                .SelectMany(p => p.GetButtonConfig())
                .OrderBy(c => c.Priority);
            foreach (ContextMenuButtonConfig config in configs)
            {
                var button = Prefabs.Build<ContextMenuButton>(transform);
                button.Setup(config);
                _buttons.Add(button);
            }
        }

        /// <summary>
        /// Runs the button's click and closes the menu.
        /// </summary>
        public void Click(int index)
        {
            ContextMenuButton button = _buttons[index];
            button.Config.ClickDelegate(button);
            Hide();
        }

        public void Hide()
        {
            foreach (ContextMenuButton button in _buttons)
            {
                Destroy(button.gameObject);
            }

            _buttons.Clear();
            gameObject.SetActive(false);
        }
    }
}
