/*
 * Shows and hides a loading text in answer to bus messages, and after hiding publishes
 * LoadingScreenHiddenMessage so that others can go on.
 */
using GalsaNia.Quatatia.Modules.Windows.Messages;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Windows
{
    /// <summary>
    /// Covers the screen with a text while a park is loaded.
    /// </summary>
    public class LoadingScreen : ViewModelBehavior
    {
        public Text LoadingText;

        protected override void Init()
        {
            base.Init();
            // Starts hidden until a ShowLoadingScreenMessage arrives.
            gameObject.SetActive(false);
            AddSubscribtionForCleanup(_bus.Subscribe<ShowLoadingScreenMessage>(OnShow));
            AddSubscribtionForCleanup(_bus.Subscribe<HideLoadingScreenMessage>(OnHide));
        }

        private void OnShow(ShowLoadingScreenMessage msg)
        {
            LoadingText.text = msg.Text;
            gameObject.SetActive(true);
        }

        private void OnHide(HideLoadingScreenMessage msg)
        {
            gameObject.SetActive(false);
            // Published after the object is deactivated, so listeners see the screen already
            // hidden.
            _bus.Publish(new LoadingScreenHiddenMessage(this));
        }
    }
}
