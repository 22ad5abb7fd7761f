/*
 * Shows the guild donation history log as a paged list, filtered by the categories selected in the
 * dropdown. Init clears the history, requests the first InitialEntriesToFetch entries from the
 * current time, subscribes to GuildDonationHistoryReceivedMessage and pushes the filtered entries
 * into the paged provider. When the pager moves on, ContentProviderOnNextPage requests
 * MaxEntriesToFetch more entries starting at the last loaded entry's time. The list stays hidden
 * behind a waiting indicator until the received message restores it. _updatingLogFromLastPage
 * prevents overlapping requests, and _endReached stops paging after an empty response.
 */
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Donations.Messages;
using GalsaNia.Quatatia.Modules.Guild.Scripts;
using GalsaNia.Quatatia.Modules.Log;
using GalsaNia.Quatatia.Modules.Log.Scripts;
using GalsaNia.Quatatia.Services;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Donations.Scripts
{

	public class GuildDonationHistoryWindow : GuildBaseWindow
	{

		/// <summary>
		/// Together with MaxEntriesToFetch this sets the batch boundaries checked in
		/// ContentProviderOnNextPage.
		/// </summary>
		public int InitialEntriesToFetch = 15;
		public int MaxEntriesToFetch = 14;
		/// <summary>
		/// Dropdown option indexes map to these strings by position, and the strings are compared
		/// with each entry's Type.
		/// </summary>
		private readonly string[] _filterCategories = new string[] { "donated", "started", "redeemed" };
		public MultiSelectDropdown FilterDropdown;
		public LogFilter FilterPrefab;
		public PagedListConfig Config;
		public GameObject WaitingForServer;
		public Button RefreshButton;
		public GameObject Pager;
		private bool _updatingLogFromLastPage;
		private bool _initinalized;

		private bool _endReached;

		private IGuildDonationHistory _history;

		private IGuildDonationHistory History { get { return _history ?? (_history = _serviceLocator.GetService<IGuildDonationHistory>()); } }

		private PagedListProvider<IEntry, GuildHistoryLogEntry> _contentProvider;

		private PagedListProvider<IEntry, GuildHistoryLogEntry> ContentProvider
		{
			get
			{
				// Built on first access and wired to UpdateEntry and ResetEntry, so rows are
				// filled or hidden as the pager reuses them.
				return _contentProvider ?? (_contentProvider = new PagedListProvider<IEntry, GuildHistoryLogEntry>(Config) {
					UpdateDelegate = UpdateEntry,
					ResetDelegate = ResetEntry
				});
			}
		}

		private void ResetEntry(GuildHistoryLogEntry comp)
		{
			comp.Reset();
		}

		private void UpdateEntry(GuildHistoryLogEntry comp, IEntry entry)
		{
			comp.UpdateComponent(entry);
		}

		private IEnumerable<string> _activeFilters;

		protected override void Init()
		{
			base.Init();
			if(!_initinalized)
			{
				InitializeOnce();
				_initinalized = true;
			}
			// Clearing before the request means the list is rebuilt from scratch on each Init.
			History.ClearLog();
			UpdateLog();
			AddSubscribtionForCleanup(_bus.Subscribe<GuildDonationHistoryReceivedMessage>(OnGuildDonationHistoryReceived));
			UpdateProvider();
		}

		private void OnGuildDonationHistoryReceived(GuildDonationHistoryReceivedMessage msg)
		{
			// An empty batch marks the end, so no further pages are requested.
			_endReached = msg.Count <= 0;
			UpdateProvider();
			WaitingForServer.SetActive(false);
			Config.gameObject.SetActive(true);
			Pager.SetActive(true);
			if(_updatingLogFromLastPage)
			{
				_updatingLogFromLastPage = false;
			}
		}

		private void InitializeOnce()
		{
			_activeFilters = new List<string>(0);
			FilterDropdown.Options = _filterCategories.Select(category => new MultiSelectDropdown.OptionData(Loca.Get("log_filter_" + category))).ToList();
			ContentProvider.OnNextPage += ContentProviderOnNextPage;
		}

		private void ContentProviderOnNextPage(object sender, System.EventArgs e)
		{
			// Fetches only when the loaded count sits exactly on a batch boundary. With 15 and 14,
			// the counts 15, 29 and 43 pass; 20 gives (20-15)%14 = 5, a short last batch, so
			// nothing is requested.
			if(!_endReached && !_updatingLogFromLastPage && (History.Entries.Count() - InitialEntriesToFetch) % MaxEntriesToFetch == 0)
			{
				WaitingForServer.SetActive(true);
				Config.gameObject.SetActive(false);
				Pager.SetActive(false);
				_updatingLogFromLastPage = true;
				var lastOrDefaultElement = History.Entries.LastOrDefault();
				long time = DateUtils.GetTime();
				if(lastOrDefaultElement != null)
				{
					// Continues from the last loaded entry's time; with no entries it uses the
					// current time.
					time = lastOrDefaultElement.Time.ToLongMilliseconds();
				}
				History.GetLog(_activeFilters, time, MaxEntriesToFetch, false);
			}
		}

		private void UpdateProvider()
		{
			// Only entries whose Type equals an active filter are shown, so with no category
			// selected the list is empty.
			ContentProvider.UpdateData(History.Entries.Where(entry => _activeFilters.Any(e => e.Equals(entry.Type))), _updatingLogFromLastPage);
		}

		public void UpdateLog()
		{
			// Dropdown values are indexes into _filterCategories.
			var list = new List<string>(FilterDropdown.Values.Count);
			foreach(var num in FilterDropdown.Values)
			{
				list.Add(_filterCategories.ElementAt(num));
			}
			_activeFilters = list;
			WaitingForServer.SetActive(true);
			Config.gameObject.SetActive(false);
			Pager.SetActive(false);
			// Reads the _history field directly, so History must already be resolved; Init does
			// this through ClearLog before calling UpdateLog.
			_history.GetLog(_activeFilters, DateUtils.GetTime(), InitialEntriesToFetch, true);
		}

		public void OnClose()
		{
			OnCloseClicked();
			// Closing this window returns to the guild overview window.
			_serviceLocator.GetService<IGuildManager>().ShowOverviewWindow();
		}
	}
}
