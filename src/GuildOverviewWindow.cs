using System.Linq;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Messages.Invites;
using GalsaNia.Quatatia.Modules.Guild.Scripts;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild
{
    /// <summary>
    /// The guild's main window: its name, level, members, description and language, and the way
    /// to every other guild window. The description and language can be changed here.
    /// </summary>
    public class GuildOverviewWindow : GuildBaseWindow
    {
        public Text GuildName;
        public Text Level;
        public Text Members;
        public InputField DescriptionField;
        public Dropdown LanguageDropdown;
        public Button InvitesButton;
        public GameObject NewInvitesMarker;

        private IGuildManager _guildManager;

        /// <summary>
        /// The options are built once on awake, each labelled with its language code and flag.
        /// </summary>
        public override void OnAwake()
        {
            base.OnAwake();

            LanguageDropdown.options = IconUtils.GetLanguageOptions();
        }

        protected override void registerServices()
        {
            base.registerServices();
            _guildManager = _serviceLocator.GetService<IGuildManager>();
        }

        protected override void Init()
        {
            base.Init();
            AddSubscribtionForCleanup(_bus.Subscribe<NewGuildInvitesAvailableMessage>(m => RefreshInvitesButton()));
            // Fetching the guild's invites clears NewInvitesAvailable.
            AddSubscribtionForCleanup(_bus.Subscribe<AllGuildInvitesReceivedMessage>(m => RefreshInvitesButton()));

            IGuild guild = _guildManager.Guild;
            GuildName.text = guild.Name;
            Level.text = guild.CurrentLevel.ToString();
            Members.text = guild.Members.Count() + "/" + guild.MaxMembers;
            DescriptionField.text = guild.Description;
            LanguageDropdown.value = LanguageDropdown.options.FindIndex(o => o.text == guild.LanguageCode);
            // The server saves the description and language only for officers and above.
            bool mayEdit = _guildManager.UserMember.Role >= GuildMemberRole.Officer;
            DescriptionField.interactable = mayEdit;
            LanguageDropdown.interactable = mayEdit;

            RefreshInvitesButton();
        }

        /// <summary>
        /// The fields keep what was entered; the guild is fetched again once the server has
        /// saved it.
        /// </summary>
        public void SaveDescriptionAndLanguage()
        {
            // The caption text is the selected option's label, which is the language code.
            _guildManager.SetDescriptionAndLanguage(DescriptionField.text, LanguageDropdown.captionText.text);
        }

        public void ShowMembers()
        {
            _bus.Publish(new Navigate(this, typeof(GuildMemberWindow), NavigateAction.Show, WindowMode.ShowOverlay));
        }

        public void ShowMessageBoard()
        {
            _guildManager.GetNotificationManager().ShowWindow();
        }

        public void ShowDonations()
        {
            _guildManager.GetDonationManager().ShowWindow();
        }

        /// <summary>
        /// The history windows open the overview again when they close, so it closes first.
        /// </summary>
        public void ShowDonationHistory()
        {
            OnCloseClicked();
            _guildManager.GetDonationManager().ShowHistoryWindow();
        }

        public void ShowHistory()
        {
            OnCloseClicked();
            _guildManager.ShowHistoryWindow();
        }

        public void ShowContests()
        {
            _guildManager.GetContestManager().ShowWindow();
        }

        public void ShowContestParticipation()
        {
            _guildManager.GetContestManager().ShowParticipationWindow();
        }

        public void ShowInvites()
        {
            _guildManager.GetInviteManager().ShowGuildInviteWindow();
        }

        /// <summary>
        /// Only officers and above handle the guild's invites.
        /// </summary>
        private void RefreshInvitesButton()
        {
            InvitesButton.gameObject.SetActive(_guildManager.UserMember.Role >= GuildMemberRole.Officer);
            NewInvitesMarker.SetActive(_guildManager.GetInviteManager().NewInvitesAvailable);
        }
    }
}
