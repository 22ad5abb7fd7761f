using System.Collections.Generic;
using Assets.Quatatia.Park.Messages;
using GalsaNia.Quatatia.Modules.Navigator.Messages;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Windows
{
    /// <summary>
    /// Shows the window a Navigate names, built from its prefab, above the windows already open.
    /// Switching to another park closes them all.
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
            AddSubscribtionForCleanup(_bus.Subscribe<ParkSwitchedMessage>(OnParkSwitched));
        }

        private void OnNavigate(Navigate msg)
        {
            var window = (BaseWindow)Prefabs.Build(msg.Window, transform);
            window.WindowAction = msg.WindowAction;
            _windows.Add(window);
            window.Activate();
        }

        private void OnParkSwitched(ParkSwitchedMessage msg)
        {
            foreach (BaseWindow window in _windows.ToArray())
            {
                window.OnCloseClicked();
            }
        }

        private void OnWindowClosed(WindowClosedMessage msg)
        {
            _windows.Remove(msg.Sender as BaseWindow);
        }
    }
}
