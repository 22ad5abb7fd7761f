using UnityEngine;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// The object of a list shown a page at a time, with a pager; the item views of the current
    /// page lie below it.
    /// </summary>
    public class PagedListConfig : MonoBehaviour
    {
        /// <summary>
        /// Items on one page.
        /// </summary>
        public int PageSize = 15;

        internal IPageable Content { get; set; }

        /// <summary>
        /// Shows the following page; on the last one the provider asks for more items instead.
        /// </summary>
        public void NextPage()
        {
            Content?.NextPage();
        }

        /// <summary>
        /// Shows the page before; nothing happens on the first one.
        /// </summary>
        public void PreviousPage()
        {
            Content?.PreviousPage();
        }
    }
}
