/*
 * Fetches guild history pages from the guild service and feeds them into the base log handling.
 * GetLog records whether the request is a full refresh and asks for entries of the current guild.
 * The completion handler resets or extends the entry list, processes the response, and announces
 * how many entries arrived. Providers registered per category preprocess each entry's data.
 */
using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Log;
using JetBrains.Annotations;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Guild.Messages;
using GalsaNia.Quatatia.User;

namespace GalsaNia.Quatatia.Modules.Guild
{
    public class GuildHistory : BaseLog, IGuildHistory
    {
        [NotNull]
        private readonly GuildService _guildService;

        [NotNull]
        private readonly Dictionary<string, IEntryDataProvider> _entryDataProviders = new Dictionary<string, IEntryDataProvider>();

        private bool _fullRefresh;

        public GuildHistory(IMessageBus messageBus, GuildService guildService, UserService userService) : base(messageBus, userService)
        {
            _guildService = guildService;
            _guildService.getGuildHistory.OnComplete += GetHistoryOnComplete;
            LocaPrefix = "log_guild_";
        }

        public IEnumerable<IEntryDataProvider> Providers { get { return _entryDataProviders.Values; } }

        public override void GetLog(IEnumerable<string> filters, long timestamp = -1, int count = 20, bool fullRefresh = false)
        {
            _fullRefresh = fullRefresh;
            // Needs a current guild: Guild.Id is read without a null check.
            _guildService.GetGuildHistory(ServiceLocator.Instance.GetService<IGuildManager>().Guild.Id, filters, timestamp, count);
        }

        private void GetHistoryOnComplete(VOLogResponse response)
        {
            if (response.Logs.Count > 0)
            {
                // If full refresh or no entries, create new list
                if (_log == null || _log.Count == 0 || _fullRefresh)
                {
                    _log = new List<Entry>(response.Logs.Count);
                }
                else
                {
                    // When appending, capacity grows by the page size so the new entries fit
                    // without repeated reallocation; for example, capacity 20 plus 15 received
                    // gives room for 35.
                    _log.Capacity = _log.Capacity + response.Logs.Count;
                }

                ProcessLogResponse(response);
            }

            // Published even for an empty page, with count 0, so listeners learn that no further
            // entries came back.
            _bus.Publish(new GuildHistoryReceivedMessage(this, response.Logs.Count));
        }

        protected override Dictionary<string, string> PreprocessLogEntryData(string category, string type, Dictionary<string, string> data)
        {
            // Throws KeyNotFoundException when no provider is registered for the category.
            return _entryDataProviders[category].PreprocessEntryData(type, data);
        }

        protected override void DeInitializeSelf()
        {
            _guildService.getGuildHistory.OnComplete -= GetHistoryOnComplete;
        }

        public void RegisterEntryDataProvider(IEntryDataProvider provider)
        {
            // Dictionary.Add throws on a second provider with the same category.
            _entryDataProviders.Add(provider.Category, provider);
        }
    }
}
