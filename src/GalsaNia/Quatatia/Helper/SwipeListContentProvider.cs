using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// The content of a swipe list: UpdateData takes the items, and the list shows them a page
    /// of SwipeListConfig.PageSize at a time once it is handed this provider
    /// (SwipeListConfig.UpdateDataProvider). The delegates get the item's index in the data;
    /// views not needed on a page are reset and hidden.
    /// </summary>
    public class SwipeListContentProvider<TView, TData> : IPageable where TView : Component
    {
        private readonly SwipeListConfig _config;
        private readonly ListViews<TView> _views;
        private List<TData> _data = new List<TData>();
        private List<TView> _shown = new List<TView>();
        private int _page;

        public SwipeListContentProvider(SwipeListConfig config)
        {
            _config = config;
            _views = new ListViews<TView>(config.transform);
        }

        public Action<TView, TData, int> UpdateDelegate { get; set; }

        public Action<TView, int> ResetDelegate { get; set; }

        public void UpdateData(IEnumerable<TData> data)
        {
            _data = data.ToList();
        }

        /// <summary>
        /// The views showing the items of the current page, in order.
        /// </summary>
        public List<TView> GetComponentsForCurrentPage()
        {
            return _shown;
        }

        private int PageCount
        {
            get { return Math.Max(1, (_data.Count + _config.PageSize - 1) / _config.PageSize); }
        }

        internal void Refresh()
        {
            _page = Mathf.Clamp(_page, 0, PageCount - 1);
            int first = _page * _config.PageSize;
            _shown = _views.Show(first, Math.Min(_config.PageSize, _data.Count - first),
                (view, index) => UpdateDelegate?.Invoke(view, _data[index], index), ResetDelegate);
        }

        void IPageable.NextPage()
        {
            if (_page + 1 < PageCount)
            {
                _page++;
                Refresh();
            }
        }

        void IPageable.PreviousPage()
        {
            if (_page > 0)
            {
                _page--;
                Refresh();
            }
        }
    }
}
