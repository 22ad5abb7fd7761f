/*
 * Fetches the guild's donation history log and adds to it page by page. GetLog records whether the
 * call is a full refresh and asks GuildService for entries of the current guild. The completion
 * handler, hooked in the constructor and unhooked in DeInitializeSelf, formats each entry through
 * the donation manager and publishes the entry count.
 */
using System.Collections.Generic;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Log;
using GalsaNia.Quatatia.User;

namespace GalsaNia.Quatatia.Modules.Guild.Donations
{
	public class GuildDonationHistory : BaseLog, IGuildDonationHistory
	{
		private readonly IGuildManager _guildManager;
		private readonly GuildService _guildService;
		private bool _fullRefresh;

		public GuildDonationHistory(IMessageBus messageBus, IGuildManager guildManager, GuildService guildService, UserService userService) : base(messageBus, userService)
		{
			_guildManager = guildManager;
			_guildService = guildService;
			_guildService.getGuildDonationHistory.OnComplete += GetHistoryOnComplete;
		}

		public override void GetLog(IEnumerable<string> filters, long timestamp, int count, bool fullRefresh)
		{
			_fullRefresh = fullRefresh;
			_guildService.GetGuildDonationHistory(_guildManager.Guild.Id, filters, timestamp, count);
		}

		private void GetHistoryOnComplete(VOGuildDonationLogResponse response)
		{
			if (response.Logs.Count > 0)
			{
				// A full refresh or an empty log starts a new list; otherwise the page is
				// appended, e.g. 20 existing entries plus 10 received gives 30.
				if (_log == null || _log.Count == 0 || _fullRefresh)
				{
					_log = new List<Entry>(response.Logs.Count);
				}
				else
				{
					_log.Capacity += response.Logs.Count;
				}

				var manager = _guildManager.GetDonationManager();
				foreach (var entry in response.Logs)
				{
					_log.Add(manager.FormatLogEntry(entry));
				}
			}

			// Published even for zero entries, so listeners also learn when a page came back
			// empty.
			_bus.Publish(new Messages.GuildDonationHistoryReceivedMessage(this, response.Logs.Count));
		}

		protected override void DeInitializeSelf()
		{
			_guildService.getGuildDonationHistory.OnComplete -= GetHistoryOnComplete;
		}
	}
}
