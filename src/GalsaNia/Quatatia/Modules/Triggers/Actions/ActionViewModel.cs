using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Triggers.Actions
{
    /// <summary>
    /// Shows an action's icon and text; hidden while there is no action to show.
    /// </summary>
    public class ActionViewModel : MonoBehaviour
    {
        public Image Icon;
        public Text Text;

        private IVisualizableAction _action;

        public IVisualizableAction Action
        {
            get { return _action; }
            set
            {
                _action = value;
                gameObject.SetActive(value != null);
                if (value != null)
                {
                    Icon.sprite = value.GetIcon();
                    Text.text = value.GetText();
                }
            }
        }
    }
}
