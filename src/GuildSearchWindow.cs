/*
 * Lets the user search guilds by name and language, open one and apply to it. Search and selection
 * call the invite manager and show a waiting indicator. The replies arrive as bus messages, which
 * fill the swipe list or the info panel and hide the indicator. _selectedGuild, set by those
 * replies, decides together with NewInviteAllowed whether Apply is shown and whether it sends
 * anything.
 */
using System.Collections.Generic;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Backend;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Guild.Messages;
using GalsaNia.Quatatia.Modules.Guild.Messages.Invites;
using GalsaNia.Quatatia.Modules.Guild.Scripts;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild
{
    /// <summary>
    /// Finds guilds by name and language, shows the one selected and sends it an application.
    /// Applying is offered only while the user may apply.
    /// </summary>
    public class GuildSearchWindow : GuildBaseWindow
    {
        public InputField GuildNameField;
        public Dropdown LanguageDropdown;
        public GameObject WaitingForServer;
        public SwipeListConfig SuggestionList;
        public GameObject NoResultsText;

        public GameObject GuildInfo;
        public Text GuildName;
        public Text LeadName;
        public Text Description;
        public Image LanguageFlag;
        public Text Level;
        public Text Members;
        public InputField MessageField;
        public Button ApplyButton;

        private SwipeListContentProvider<GuildSuggestionViewModel, GuildSuggestionResult> _suggestionListProvider;
        private IGuildManager _guildManager;
        private IGuildInviteManager _inviteManager;
        /// <summary>
        /// Null until a guild's info arrives, and reset on each Init; Apply does nothing while it
        /// is null.
        /// </summary>
        private GuildInfoResult _selectedGuild;

        /// <summary>
        /// The options are built once on awake, each labelled with its language code and flag, and
        /// the device language is preselected.
        /// </summary>
        public override void OnAwake()
        {
            base.OnAwake();

            List<Dropdown.OptionData> options = IconUtils.GetLanguageOptions();
            LanguageDropdown.options = options;
            // When no option matches the device language, FindIndex gives -1.
            LanguageDropdown.value = options.FindIndex(o => o.text == Alvario.Languages.AlvarioLanguageHelper.GetSystemLanguageCode());
        }

        protected override void registerServices()
        {
            base.registerServices();
            _guildManager = _serviceLocator.GetService<IGuildManager>();
            // The invite manager is taken from the guild manager once, then reused by every search
            // and application.
            _inviteManager = _guildManager.GetInviteManager();
        }

        protected override void Init()
        {
            base.Init();

            // The provider is built only on the first Init, so reopening the window reuses it and
            // its delegates.
            if (_suggestionListProvider == null)
            {
                _suggestionListProvider = new SwipeListContentProvider<GuildSuggestionViewModel, GuildSuggestionResult>(SuggestionList)
                {
                    UpdateDelegate = UpdateSuggestion,
                    ResetDelegate = ResetSuggestion
                };
            }

            AddSubscribtionForCleanup(_bus.Subscribe<GuildSuggestionsReceivedMessage>(OnSuggestionsReceived));
            AddSubscribtionForCleanup(_bus.Subscribe<GuildInfoReceivedMessage>(OnGuildInfoReceived));
            AddSubscribtionForCleanup(_bus.Subscribe<AllApplicantGuildInvitesReceivedMessage>(m => RefreshApplyButton()));

            // Each opening starts with nothing selected and every panel hidden, so the Apply
            // button stays hidden until a guild's info arrives.
            _selectedGuild = null;
            WaitingForServer.SetActive(false);
            NoResultsText.SetActive(false);
            GuildInfo.SetActive(false);
            RefreshApplyButton();

            // The user's open applications count against the allowed number, so they are fetched
            // before applying is offered.
            if (_guildManager.Guild == null)
            {
                _inviteManager.GetAllInvitesForApplicant();
            }
        }

        public void Search()
        {
            // The indicator stays on until OnSuggestionsReceived turns it off.
            WaitingForServer.SetActive(true);
            // The caption is the selected option's label, which is the language code, so the code
            // is what the search sends.
            _inviteManager.GetGuildSuggestions(GuildNameField.text, LanguageDropdown.captionText.text);
        }

        /// <summary>
        /// Reached by name through SendMessageUpwards from a found guild's row.
        /// </summary>
        public void OnGuildSuggestionSelected(GuildSuggestionResult guild)
        {
            WaitingForServer.SetActive(true);
            _inviteManager.GetGuildInfo(guild.Id);
        }

        public void Apply()
        {
            // This is the same condition as in RefreshApplyButton, checked again so that a call
            // with nothing selected, or with no applications left, sends nothing.
            if (_selectedGuild == null || !_inviteManager.NewInviteAllowed)
            {
                return;
            }

            _inviteManager.CreateInvite(_selectedGuild.Id, MessageField.text);
            MessageField.text = string.Empty;
            // Fetched after the application, so the new one counts when the button is refreshed.
            _inviteManager.GetAllInvitesForApplicant();
        }

        private void OnSuggestionsReceived(GuildSuggestionsReceivedMessage msg)
        {
            WaitingForServer.SetActive(false);
            // An empty result shows the no-results text, and the list is still given the empty
            // data.
            NoResultsText.SetActive(msg.Guilds.Count == 0);
            _suggestionListProvider.UpdateData(msg.Guilds);
            // UpdateData runs before UpdateDataProvider, so the list is handed a provider that
            // already holds the new guilds.
            SuggestionList.UpdateDataProvider(_suggestionListProvider);
        }

        private void OnGuildInfoReceived(GuildInfoReceivedMessage msg)
        {
            _selectedGuild = msg.Info;
            WaitingForServer.SetActive(false);
            GuildInfo.SetActive(true);

            GuildName.text = _selectedGuild.Name;
            LeadName.text = _selectedGuild.LeadName;
            Description.text = _selectedGuild.Description;
            LanguageFlag.sprite = IconUtils.GetFlagForLanguage(_selectedGuild.LanguageCode);
            Level.text = _selectedGuild.CurrentLevel.ToString();
            Members.text = _selectedGuild.CurrentMembers + "/" + _selectedGuild.MaxMembers;
            // Clears any message typed for a previously selected guild.
            MessageField.text = string.Empty;

            RefreshApplyButton();
        }

        private void RefreshApplyButton()
        {
            // Both conditions are needed: a selected guild, and room for another application
            // according to the invite manager.
            bool allowed = _selectedGuild != null && _inviteManager.NewInviteAllowed;
            MessageField.gameObject.SetActive(allowed);
            ApplyButton.gameObject.SetActive(allowed);
        }

        private void UpdateSuggestion(GuildSuggestionViewModel comp, GuildSuggestionResult data, int index)
        {
            // The list assigns a row's data here, and ResetSuggestion clears it again with null.
            comp.Suggestion = data;
        }

        private void ResetSuggestion(GuildSuggestionViewModel comp, int index)
        {
            comp.Suggestion = null;
        }
    }
}
