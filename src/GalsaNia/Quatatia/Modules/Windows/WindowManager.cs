using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Navigator.Messages;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Windows
{
    /// <summary>
    /// Shows the window a Navigate names, built from its prefab, above the windows already open.
    /// </summary>
    public class WindowManager : ViewModelBehavior
    {
        private readonly List<BaseWindow> _windows = new List<BaseWindow>();

        /// <summary>
        /// The open windows, the top one last.
        /// </summary>
        public IList<BaseWindow> Windows
        {
            get { return _windows; }
        }

        protected override void Init()
        {
            base.Init();
            AddSubscribtionForCleanup(_bus.Subscribe<Navigate>(OnNavigate));
            AddSubscribtionForCleanup(_bus.Subscribe<WindowClosedMessage>(OnWindowClosed));
        }

        private void OnNavigate(Navigate msg)
        {
            var window = (BaseWindow)Prefabs.Build(msg.Window, transform);
            window.WindowAction = msg.WindowAction;
            _windows.Add(window);
            window.Activate();
        }

        private void OnWindowClosed(WindowClosedMessage msg)
        {
            _windows.Remove(msg.Sender as BaseWindow);
        }
    }
}
