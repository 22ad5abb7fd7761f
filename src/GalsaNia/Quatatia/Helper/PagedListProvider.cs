using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// Shows its data a page at a time below its config's object: PagedListConfig.FirstPageSize
    /// items, then PagedListConfig.PageSize a page; views not needed on a page are reset and hidden.
    /// Paging on from the last page raises OnNextPage, so that the owner can fetch the items that
    /// follow.
    /// </summary>
    public class PagedListProvider<TData, TView> : IPageable where TView : Component
    {
        private readonly PagedListConfig _config;
        private readonly ListViews<TView> _views;
        private bool _nextPageRequested;

        public PagedListProvider(PagedListConfig config)
        {
            _config = config;
            _views = new ListViews<TView>(config.transform);
            Data = new PagedListData<TData>();
            config.Content = this;
        }

        public Action<TView, TData> UpdateDelegate { get; set; }

        public Action<TView> ResetDelegate { get; set; }

        /// <summary>
        /// Raised when the player pages on from the last page; the selected page is still the
        /// last one.
        /// </summary>
        public event EventHandler OnNextPage;

        public PagedListData<TData> Data { get; private set; }

        /// <summary>
        /// Shows data, staying on the selected page while it still exists. With showNextPage, or
        /// after OnNextPage was raised, the list moves on to the page after the selected one when
        /// data has it: the items fetched for OnNextPage.
        /// </summary>
        public void UpdateData(IEnumerable<TData> data, bool showNextPage)
        {
            Data.Items = data.ToList();
            if ((showNextPage || _nextPageRequested) && Data.SelectedPageIndex + 1 < PageCount)
            {
                Data.SelectedPageIndex++;
            }

            _nextPageRequested = false;
            Refresh();
        }

        private int PageCount
        {
            get { return 1 + Math.Max(0, Data.Items.Count - _config.FirstPageSize + _config.PageSize - 1) / _config.PageSize; }
        }

        private void Refresh()
        {
            Data.SelectedPageIndex = Mathf.Clamp(Data.SelectedPageIndex, 0, PageCount - 1);
            int first = Data.SelectedPageIndex == 0 ? 0 : _config.FirstPageSize + (Data.SelectedPageIndex - 1) * _config.PageSize;
            _views.Show(first, Math.Min(Data.SelectedPageIndex == 0 ? _config.FirstPageSize : _config.PageSize, Data.Items.Count - first),
                (view, index) => UpdateDelegate?.Invoke(view, Data.Items[index]),
                (view, index) => ResetDelegate?.Invoke(view));
        }

        void IPageable.NextPage()
        {
            if (Data.SelectedPageIndex + 1 < PageCount)
            {
                Data.SelectedPageIndex++;
                Refresh();
            }
            else
            {
                _nextPageRequested = true;
                OnNextPage?.Invoke(this, EventArgs.Empty);
            }
        }

        void IPageable.PreviousPage()
        {
            if (Data.SelectedPageIndex > 0)
            {
                Data.SelectedPageIndex--;
                Refresh();
            }
        }
    }
}
