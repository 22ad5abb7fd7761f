using System.Collections.Generic;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// What a paged list shows: its items and the page selected, counted from 0.
    /// </summary>
    public class PagedListData<TData>
    {
        public IList<TData> Items { get; internal set; } = new List<TData>();

        public int SelectedPageIndex { get; internal set; }
    }
}
