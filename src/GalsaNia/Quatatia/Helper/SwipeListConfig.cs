using UnityEngine;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// The object of a list shown a page at a time, which the player swipes through; the item
    /// views of the current page lie below it.
    /// </summary>
    public class SwipeListConfig : MonoBehaviour
    {
        /// <summary>
        /// Items on one page.
        /// </summary>
        public int PageSize = 6;

        private IPageable _content;

        /// <summary>
        /// Shows the data the provider holds, staying on the current page while it still exists.
        /// </summary>
        public void UpdateDataProvider<TView, TData>(SwipeListContentProvider<TView, TData> provider) where TView : Component
        {
            _content = provider;
            provider.Refresh();
        }

        /// <summary>
        /// Swipes to the following page; nothing happens on the last one.
        /// </summary>
        public void NextPage()
        {
            _content?.NextPage();
        }

        /// <summary>
        /// Swipes to the page before; nothing happens on the first one.
        /// </summary>
        public void PreviousPage()
        {
            _content?.PreviousPage();
        }
    }
}
