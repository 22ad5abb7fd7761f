using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// Shows every item of its data in a view below its config's object. Views left over from a
    /// longer list are hidden.
    /// </summary>
    public class ListProvider<TData, TView> where TView : Component
    {
        private readonly ListViews<TView> _views;

        public ListProvider(ListConfig config)
        {
            _views = new ListViews<TView>(config.transform);
        }

        public Action<TView, TData> UpdateDelegate { get; set; }

        /// <summary>
        /// As UpdateDelegate, with the item's index in the data.
        /// </summary>
        public Action<TView, TData, int> UpdateWithIndexDelegate { get; set; }

        public void UpdateData(IEnumerable<TData> data)
        {
            List<TData> items = data.ToList();
            _views.Show(0, items.Count, (view, index) =>
            {
                UpdateDelegate?.Invoke(view, items[index]);
                UpdateWithIndexDelegate?.Invoke(view, items[index], index);
            }, null);
        }
    }
}
