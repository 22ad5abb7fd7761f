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
        /// Items on the first page, and on each page after it: the sizes in which the owners fetch
        /// their items.
        /// </summary>
        public int FirstPageSize = 15;
        public int PageSize = 14;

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
