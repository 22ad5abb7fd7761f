/*
 * Shows the guild history log in a paged list, filtered by the categories picked in a multi-select
 * dropdown. Init does one-time setup, clears the stored log and asks the history service for the
 * newest entries. Each GuildHistoryReceivedMessage then rebuilds the list from History.Entries and
 * hides the waiting indicator. When the pager asks for the next page, older entries are requested
 * from the time of the last stored entry. _updatingLogFromLastPage and _endReached hold back
 * further next-page requests while one is pending or after an empty reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Donations.Scripts;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Guild.Messages;
using GalsaNia.Quatatia.Modules.Log;
using GalsaNia.Quatatia.Modules.Log.Scripts;
using GalsaNia.Quatatia.Modules.ToolTips;
using GalsaNia.Quatatia.Services;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace GalsaNia.Quatatia.Modules.Guild.Scripts {
    public class GuildHistoryWindow : GuildBaseWindow {
        public LogFilter FilterPrefab;
        public MultiSelectDropdown FilterDropdown;
        /// <summary>
        /// Size of the first request; together with MaxEntriesToFetch it decides which entry counts
        /// mean the last reply was full.
        /// </summary>
        public int InitialEntriesToFetch = 15;
        public int MaxEntriesToFetch = 14;

        public PagedListConfig Config;
        public GameObject WaitingForServer;
        public Button RefreshButton;
        public GameObject Pager;

        /// <summary>
        /// Set when a next-page request goes out and cleared in OnGuildHistoryReceived.
        /// </summary>
        private bool _updatingLogFromLastPage;
        private bool _initialized;
        private IGuildHistory _history;
        private PagedListProvider<IEntry, GuildHistoryLogEntry> _contentProvider;

        private IEnumerable<string> _activeFilters;
        private bool _endReached;

        private IGuildHistory History => _history ?? (_history = _serviceLocator.GetService<IGuildHistory>());

        private PagedListProvider<IEntry, GuildHistoryLogEntry> ContentProvider => _contentProvider ?? (_contentProvider = new PagedListProvider<IEntry, GuildHistoryLogEntry>(Config) {
                UpdateDelegate = UpdateEntry,
                ResetDelegate = ResetEntry
        });

        private void ResetEntry(GuildHistoryLogEntry comp) {
            comp.Reset();
        }

        private void UpdateEntry(GuildHistoryLogEntry comp, IEntry entry) {
            comp.UpdateComponent(entry);
        }

        protected override void Init() {
            base.Init();
            if (_initialized == false) {
                InitializeOnce();
                _initialized = true;
            }

            // _history is read directly here; it is non-null because InitializeOnce already read
            // the History property on the first Init.
            _history.ClearLog();
            UpdateLog();
            AddSubscribtionForCleanup(_bus.Subscribe<GuildHistoryReceivedMessage>(OnGuildHistoryReceived));
            UpdateProvider();
        }

        private void OnGuildHistoryReceived(GuildHistoryReceivedMessage msg) {
            _endReached = msg.Count <= 0;

            UpdateProvider();

            WaitingForServer.SetActive(false);
            Config.gameObject.SetActive(true);
            Pager.SetActive(true);

            if (_updatingLogFromLastPage) {
                _updatingLogFromLastPage = false;
            }
        }

        private void InitializeOnce() {
            _activeFilters = new List<string>(0);
            // Option order follows History.Providers, which UpdateLog relies on when it maps a
            // selected index back to a provider.
            FilterDropdown.Options = History.Providers.Select(provider => new MultiSelectDropdown.OptionData(Loca.Get($"log_filter_{provider.Category}"))).ToList();

            ContentProvider.OnNextPage += ContentProviderOnNextPage;
        }

        private void ContentProviderOnNextPage(object sender, EventArgs e) {
            // Only asks for more when the last reply looked full. With 15 and 14, counts 15, 29
            // and 43 pass; 20 gives 5 % 14 = 5 and stops; 10 gives -5 and stops. The count is of
            // all stored entries, not the filtered ones.
            if (_endReached || _updatingLogFromLastPage || (History.Entries.Count() - InitialEntriesToFetch) % MaxEntriesToFetch != 0) {
                return;
            }

            WaitingForServer.SetActive(true);
            Config.gameObject.SetActive(false);
            Pager.SetActive(false);

            _updatingLogFromLastPage = true;
            // Older entries are requested from the time of the last stored entry, or from now when
            // the log is empty.
            var lastEntry = History.Entries.LastOrDefault();
            var lastEntryMs = DateUtils.GetTime();
            if (lastEntry != null) {
                lastEntryMs = lastEntry.Time.ToLongMilliseconds();
            }
            _history.GetLog(_activeFilters, lastEntryMs, MaxEntriesToFetch, false);
        }

        private void UpdateProvider() {
            // Keeps only entries whose Type equals one of the active filter strings, so with no
            // filter selected the list is empty.
            ContentProvider.UpdateData(History.Entries.Where(entry => _activeFilters.Any(e => e.Equals(entry.Type))), true);
        }

        public void UpdateLog() {
            // Each selected provider adds one filter per subtype, as Category_subtype, or just its
            // Category when it has no subtypes.
            List<string> list = new List<string>(FilterDropdown.Values.Count);
            foreach (int p in FilterDropdown.Values) {
                IEntryDataProvider provider = History.Providers.ElementAt(p);
                if (provider.SubTypes != null) {
                    list.AddRange(provider.SubTypes.Select(subtype => provider.Category + "_" + subtype));
                } else {
                    list.Add(provider.Category);
                }
            }
            _activeFilters = list;

            WaitingForServer.SetActive(true);
            Config.gameObject.SetActive(false);

            _history.GetLog(_activeFilters, DateUtils.GetTime(), InitialEntriesToFetch, true);
        }

        public void OnClose() {
            OnCloseClicked();
            _serviceLocator.GetService<IGuildManager>().ShowOverviewWindow();
        }
    }
}
