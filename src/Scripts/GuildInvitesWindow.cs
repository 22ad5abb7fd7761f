/*
 * Lists the guild's pending invites in a swipe list and sends an invite to the user named in the
 * search field. Init builds the list provider once, subscribes to AllGuildInvitesReceivedMessage
 * and asks the invite manager for all invites. Each such message rebuilds the list from the
 * manager's GuildInvites and hides the waiting indicator that the request methods show.
 */
using System.Linq;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Invites;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Guild.Messages.Invites;
using GalsaNia.Quatatia.Modules.ToolTips;
using GalsaNia.Quatatia.Services;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Scripts {
    public class GuildInvitesWindow : GuildBaseWindow {
        public GameObject WaitingForServer;
        public SwipeListConfig InvitesList;
        public InputField UserSearchField;
        public Text NoInvitesText;
        private SwipeListContentProvider<GuildInviteViewModel, VOGuildInvite> _invitesListContentProvider;

        private IGuildInviteManager _inviteManager;

        protected override void registerServices() {
            base.registerServices();
            // Uses the global service locator instance rather than _serviceLocator.
            _inviteManager = Core.Service.ServiceLocator.Instance.GetService<IGuildManager>().GetInviteManager();
        }

        protected override void Init() {
            base.Init();
            if (_invitesListContentProvider == null) {
                _invitesListContentProvider = new SwipeListContentProvider<GuildInviteViewModel, VOGuildInvite>(InvitesList) {
                    UpdateDelegate = UpdateInvite,
                    ResetDelegate = ResetInvite
                };
            }
            AddSubscribtionForCleanup(_bus.Subscribe<AllGuildInvitesReceivedMessage>(OnAllinvitesReceived));

            WaitingForServer.SetActive(true);
            _inviteManager.GetAllInvitesForGuild(refresh: false);
        }

        private void OnAllinvitesReceived(AllGuildInvitesReceivedMessage msg) {
            // The empty-state text shows when the manager holds no invites.
            NoInvitesText.gameObject.SetActive(_inviteManager.GuildInvites.Count <= 0);

            // Invites are sorted ascending by CreatedByGuild before display.
            var sortedInvites = _inviteManager.GuildInvites.OrderBy(i => i.Data.CreatedByGuild);

            _invitesListContentProvider.UpdateData(sortedInvites);
            InvitesList.UpdateDataProvider(_invitesListContentProvider);
            WaitingForServer.SetActive(false);
        }

        private void UpdateInvite(GuildInviteViewModel comp, VOGuildInvite data, int index) {
            comp.Invite = data;
        }

        private void ResetInvite(GuildInviteViewModel comp, int index) {
            comp.Invite = null;
        }

        public void OnUpdateInvites() {
            // Only shows the waiting indicator; the next AllGuildInvitesReceivedMessage hides it
            // again.
            WaitingForServer.SetActive(true);
        }

        public void VisitApplicant() {
            // Only closes the window.
            OnCloseClicked();
        }

        public void SendInviteToUser() {
            // The raw search field text is passed as the invite target.
            _inviteManager.CreateInviteFromGuild(UserSearchField.text);
            WaitingForServer.SetActive(true);
        }
    }
}
