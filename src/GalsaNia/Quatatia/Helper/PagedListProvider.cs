using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// Shows its data a page of PagedListConfig.PageSize at a time below its config's object;
    /// views not needed on a page are reset and hidden. Paging on from the last page raises
    /// OnNextPage, so that the owner can fetch the items that follow.
    /// </summary>
    public class PagedListProvider<TData, TView> : IPageable where TView : Component
    {
        private readonly PagedListConfig _config;
        private readonly ListViews<TView> _views;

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
        /// Shows data, staying on the selected page while it still exists. With showNextPage the
        /// list moves on to the page after the selected one when data has it: the items fetched
        /// for OnNextPage.
        /// </summary>
        public void UpdateData(IEnumerable<TData> data, bool showNextPage)
        {
            Data.Items = data.ToList();
            if (showNextPage && Data.SelectedPageIndex + 1 < PageCount)
            {
                Data.SelectedPageIndex++;
            }

            Refresh();
        }

        private int PageCount
        {
            get { return Math.Max(1, (Data.Items.Count + _config.PageSize - 1) / _config.PageSize); }
        }

        private void Refresh()
        {
            Data.SelectedPageIndex = Mathf.Clamp(Data.SelectedPageIndex, 0, PageCount - 1);
            int first = Data.SelectedPageIndex * _config.PageSize;
            _views.Show(first, Math.Min(_config.PageSize, Data.Items.Count - first),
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
