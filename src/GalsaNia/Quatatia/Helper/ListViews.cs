using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// The item views of a list, built from their prefab as children of the list's object when
    /// first needed and reused from then on.
    /// </summary>
    internal class ListViews<TView> where TView : Component
    {
        private readonly Transform _parent;
        private readonly List<TView> _views = new List<TView>();

        public ListViews(Transform parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Shows count items, the first of which has the index first: each gets a view, which is
        /// activated and handed to update with the item's index. Every further view is handed to
        /// reset (with the index an item there would have) and deactivated. Returns the views
        /// that show items.
        /// </summary>
        public List<TView> Show(int first, int count, Action<TView, int> update, Action<TView, int> reset)
        {
            var shown = new List<TView>(count);
            for (int slot = 0; slot < count; slot++)
            {
                TView view = Get(slot);
                view.gameObject.SetActive(true);
                update(view, first + slot);
                shown.Add(view);
            }

            for (int slot = count; slot < _views.Count; slot++)
            {
                reset?.Invoke(_views[slot], first + slot);
                _views[slot].gameObject.SetActive(false);
            }

            return shown;
        }

        private TView Get(int slot)
        {
            while (_views.Count <= slot)
            {
                var view = (TView)Prefabs.Build(typeof(TView), _parent);
                _views.Add(view);
                if (view is ViewModelBehavior viewModel)
                {
                    viewModel.Activate();
                }
            }

            return _views[slot];
        }
    }
}
