using GalsaNia.Quatatia.Modules.Navigator.Messages;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Windows
{
    /// <summary>
    /// A window, shown by the window manager on Navigate.
    /// </summary>
    public abstract class BaseWindow : ViewModelBehavior
    {
        /// <summary>
        /// What the Navigate that opened the window carried, or null.
        /// </summary>
        public object WindowAction { get; set; }

        public void OnCloseClicked()
        {
            Deactivate();
            Object.Destroy(gameObject);
            _bus.Publish(new WindowClosedMessage(this, GetType()));
        }
    }
}
