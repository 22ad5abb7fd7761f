/*
 * Tracks the player's current guild and coordinates the sub-managers for invites, donations,
 * contests, notifications, members and events. Initialization builds those helpers through the
 * service locator, subscribes to simulation ticks and service callbacks, requests the guild, and
 * initializes each helper with guild templates that must already have arrived through the template
 * request. Each simulation tick compares the guild news with the cached guild. Missing news means
 * the player left; news without a cached guild triggers a reload with a welcome popup; otherwise
 * the news fans out to every helper.
 */
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Templates;
using GalsaNia.Core.Application;
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Modules.Log;
using GalsaNia.Quatatia.Modules.Guild.Messages;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Guild.Scripts;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.Payment;
using GalsaNia.Quatatia.Services;
using GalsaNia.Quatatia.Park.Simulation;
using GalsaNia.Quatatia.User;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Guild
{
    public class GuildManager : InitializableService, IGuildManager, ITemplateRequester, IEntryDataProvider
    {
        /// <summary>
        /// Null while the player has no guild; replaced wholesale by each GetGuild response or by
        /// SetGuildData.
        /// </summary>
        private VOGuild _currentGuild;

        private GuildService _service;
        private GuildInviteManager _inviteManager;
        private GuildDonationManager _guildDonationManager;
        private GuildContestManager _guildContestManager;
        private GuildNotificationManager _guildNotificationManager;
        /// <summary>
        /// Filled by OnTemplatesReceived; InitializeSelf and OnUserLeftGuild dereference it, so
        /// templates must arrive before either runs.
        /// </summary>
        private Backend.GetGuildTemplatesResponse _templates;
        private GuildMemberManager _guildMemberManager;
        private GuildEventManager _guildEventManager;

        /// <summary>
        /// Set when a tick reveals a guild that is not yet cached, and consumed by the next
        /// GetGuild completion to show the welcome popup once.
        /// </summary>
        private bool _showWelcomePopup;

        public GuildManager(IMessageBus messageBus, GuildService service, IGuildHistory history) : base(messageBus)
        {
            _service = service;
            // Registering here lets the history route entries of the "guild" category to
            // PreprocessEntryData.
            history.RegisterEntryDataProvider(this);
        }


        public override int PriorityNum { get { return 10; } }

        public IGuild Guild { get { return _currentGuild; } }

        /// <summary>
        /// Throws before InitializeSelf, since the member manager is only created in BuildHelper.
        /// </summary>
        public IGuildMember UserMember { get { return _guildMemberManager.UserMember; } }

        protected override void InitializeSelf()
        {
            // The helpers must exist before the subscriptions below can route ticks or guild
            // responses to them.
            BuildHelper();

            AddSubscribtionForCleanup(_bus.Subscribe<ParkBackendSimulationMessage>(OnSimTick));

            _showWelcomePopup = false;

            _service.getGuild.OnComplete += GetGuildOnComplete;
            _service.setDescriptionAndLanguage.OnComplete += SetDescriptionAndLanguageOnComplete;

            // The response arrives through GetGuildOnComplete, which is also what marks this
            // service as initialized.
            _service.GetGuild();

            _inviteManager.Initialize();
            _guildDonationManager.Initialize(_templates);
            _guildContestManager.Initialize(_templates.ContestTemplates);
            _guildNotificationManager.Initialize(_templates.StickerTemplates);
            _guildMemberManager.Initialize();
            _guildEventManager.Initialize();
        }

        protected override void DeInitializeSelf()
        {
            _service.getGuild.OnComplete -= GetGuildOnComplete;
            _service.setDescriptionAndLanguage.OnComplete -= SetDescriptionAndLanguageOnComplete;

            // The null checks cover a shutdown before BuildHelper ever ran.
            if (_inviteManager != null)
            {
                _inviteManager.Deinitialize();
            }

            if (_guildDonationManager != null)
            {
                _guildDonationManager.DeInitialize();
            }

            if (_guildContestManager != null)
            {
                _guildContestManager.DeInitialize();
            }

            if (_guildNotificationManager != null)
            {
                _guildNotificationManager.DeInitialize();
            }

            if (_guildMemberManager != null)
            {
                _guildMemberManager.DeInitialize();
            }

            if (_guildEventManager != null)
            {
                _guildEventManager.DeInitialize();
            }
        }

        public void OnSimTick(ParkBackendSimulationMessage message)
        {
            var news = message.Simulation.GetGuildNewsResponse;
            // No guild news while a guild is cached is taken to mean the player left it; with
            // neither, nothing happens.
            if (news == null)
            {
                if (_currentGuild != null) OnUserLeftGuild();
            }
            else
            {
                if (_currentGuild == null)
                {
                    // A guild appearing in the news without a cached copy means the player joined
                    // one; the full guild is fetched, and the flag makes its arrival show a
                    // welcome popup.
                    _showWelcomePopup = true;
                    _service.GetGuild();
                }
                else if (_currentGuild != null)
                {
                    // Helpers receive news only while a guild is cached.
                    _inviteManager.OnGuildNewsReceived(news);
                    _guildDonationManager.OnGuildNewsReceived(news);
                    _guildContestManager.OnGuildNewsReceived(news);
                    _guildNotificationManager.OnGuildNewsReceived(news);
                    _guildMemberManager.OnGuildNewsReceived(news);
                    _guildEventManager.OnGuildNewsReceived(news);
                }
            }
        }

        public IGuildInviteManager GetInviteManager()
        {
            return _inviteManager;
        }

        public IGuildDonationManager GetDonationManager()
        {
            return _guildDonationManager;
        }

        public IGuildContestManager GetContestManager()
        {
            return _guildContestManager;
        }

        public IGuildNotificationManager GetNotificationManager()
        {
            return _guildNotificationManager;
        }

        public IGuildMemberManager GetMemberManager()
        {
            return _guildMemberManager;
        }

        public void ShowGuildCreationWindow()
        {
            _bus.Publish(new Navigate(this, typeof(GuildCreationWindow), NavigateAction.Show, WindowMode.ShowOverlay, null, false));
        }

        public void ShowOverviewWindow()
        {
            _bus.Publish(new Navigate(this, typeof(GuildOverviewWindow), NavigateAction.Show, WindowMode.ShowOverlay, null, false));
        }

        public void ShowHistoryWindow()
        {
            _bus.Publish(new Navigate(this, typeof(GuildHistoryWindow), NavigateAction.Show, WindowMode.ShowOverlay, null, false));
        }

        public void CreateGuild(string languageCode, string name, Currency currency, System.Action<bool> OnPaymentResult = null)
        {
            var request = new CreateGuildRequest(name, languageCode, currency);
            // The payment runs only inside the confirmation callback, and OnPaymentResult receives
            // whatever ExecuteRequest returned.
            request.ShowConfirmationPopup(
                Loca.Get("popup_create_guild_confirm_title"),
                Loca.Get("popup_create_guild_confirm_text", "name", name),
                a =>
                {
                    var res = ServiceLocator.Instance.GetService<IPaymentManager>().ExecuteRequest(request);
                    if (OnPaymentResult != null)
                    {
                        OnPaymentResult(res);
                    }
                }
            );
        }

        public string GetUsernameByMemberId(MongoId memberId)
        {
            // First throws InvalidOperationException when no member has that user id; a missing
            // guild throws as well.
            return _currentGuild.GuildMembers.First(m => m.UserId == memberId).Username;
        }

        public void SetDescriptionAndLanguage(string description, string languageCode)
        {
            _service.SetDescriptionAndLanguage(description, languageCode);
        }

        public void SetGuildData(string guildId, string leadMemberId, string guildName, string languageCode)
        {
            IUserManager userManager = ServiceLocator.Instance.GetService<IUserManager>();

            // Builds the guild locally instead of refetching it: one member list holding the
            // current user as lead, with the initial member cap from Const.
            var guild = new VOGuild()
            {
                MaxMembers = (int)Const.Get("guild_initial_max_members"),
                Name = guildName,
                LanguageCode = languageCode,
                GuildMembers = new List<VOGuildMember>(),
                Id = guildId
            };

            var leader = new VOGuildMember
            {
                Id = leadMemberId,
                GuildId = guild.Id,
                UserId = userManager.User.Id,
                Username = userManager.User.Username,
                Role = GuildMemberRole.Lead
            };

            guild.GuildMembers.Add(leader);

            _currentGuild = guild;
            // The member manager receives the new guild before GuildCreatedMessage goes out, so it
            // already holds it when the message is published.
            _guildMemberManager.SetGuild(_currentGuild);

            _bus.Publish(new GuildCreatedMessage(this, guild));
        }

        public void OnUserLeftGuild()
        {
            // The name is read before clearing so the popup can still show it.
            string guildName = _currentGuild.Name;
            _currentGuild = null;

            _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("guild_popup_user_left_guild_text", "clubname", guildName), Loca.Get("guild_popup_user_left_guild_title"), "icon_attention"));
            _bus.Publish(new GuildLeftMessage(this));

            // Every helper is torn down and initialized again so none keeps state from the guild
            // just left; re-initialization reuses the cached templates.
            _inviteManager.Deinitialize();
            _guildMemberManager.DeInitialize();
            _guildContestManager.DeInitialize();
            _guildDonationManager.DeInitialize();
            _guildNotificationManager.DeInitialize();
            _guildEventManager.DeInitialize();

            _inviteManager.Initialize();
            _guildMemberManager.Initialize();
            _guildContestManager.Initialize(_templates.ContestTemplates);
            _guildDonationManager.Initialize(_templates);
            _guildNotificationManager.Initialize(_templates.StickerTemplates);
            _guildEventManager.Initialize();
        }

        private void GetGuildOnComplete(VOGuild obj)
        {
            _currentGuild = obj;
            _guildMemberManager.SetGuild(_currentGuild);

            // A null response clears the active event rather than skipping the call.
            _guildEventManager.SetActiveGuildEvent(_currentGuild == null ? null : _currentGuild.ActiveEvent);

            // Initialization counts as complete once the first guild response arrives, whether or
            // not the player has a guild.
            IsInitializedSelf = true;

            if (_showWelcomePopup)
            {
                // Cleared before publishing so the popup shows once per join.
                _showWelcomePopup = false;
                _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this, Loca.Get("popup_guild_welcome_text", "guild", _currentGuild.Name), Loca.Get("popup_guild_welcome_title"), "icon_guild_enter", new[]
                {
                    new NotificationButton(Loca.Get("alert_button_great"), a => ShowOverviewWindow())
                }
                ));
            }
        }

        private void BuildHelper()
        {
            IServiceLocator services = ServiceLocator.Instance;

            // Each helper is built only when missing, so repeated initialization keeps the same
            // instances.
            if (_inviteManager == null)
            {
                _inviteManager = services.BuildInstance<GuildInviteManager>();
            }

            if (_guildDonationManager == null)
            {
                _guildDonationManager = services.BuildInstance<GuildDonationManager>();
            }

            if (_guildContestManager == null)
            {
                _guildContestManager = services.BuildInstance<GuildContestManager>();
            }

            if (_guildNotificationManager == null)
            {
                _guildNotificationManager = services.BuildInstance<GuildNotificationManager>();
            }

            if (_guildMemberManager == null)
            {
                _guildMemberManager = services.BuildInstance<GuildMemberManager>();
            }

            if (_guildEventManager == null)
            {
                _guildEventManager = services.BuildInstance<GuildEventManager>();
            }

        }

        private void SetDescriptionAndLanguageOnComplete(string msg)
        {
            // Only the exact reply "success" triggers a reload; any other text leaves the cached
            // guild unchanged.
            if (msg == "success")
            {
                _service.GetGuild();
            }
        }

        private void SetLanguageOnOnComplete(string msg)
        {
            if (msg == "success")
            {
                _service.GetGuild();
            }
        }

        public ITemplateRequest GetRequest()
        {
            // Templates come from the "guild" group's getGuildTemplates call and land in
            // OnTemplatesReceived, whether they were loaded from cache or not.
            return new TemplateRequest<Backend.GetGuildTemplatesResponse>(OnTemplatesReceived, "guild", "getGuildTemplates");
        }

        private void OnTemplatesReceived(Backend.GetGuildTemplatesResponse result, bool loadedfromcache)
        {
            _templates = result;
        }

        public string Category { get { return "guild"; } }

        public string[] SubTypes { get { return new[] { "created", "level_up", "member_deleted", "invite_admin" }; } }

        /// <summary>
        /// Guild entries need no preprocessing; the data is passed back unchanged.
        /// </summary>
        public Dictionary<string, string> PreprocessEntryData(string subType, Dictionary<string, string> data)
        {
            return data;
        }
    }
}
