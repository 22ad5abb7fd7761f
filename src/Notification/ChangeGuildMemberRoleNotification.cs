/*
 * Popup for editing one guild member: it shows the member's name, lets the user pick a new role
 * with three toggles or delete the member, and hands both actions to the guild manager's member
 * manager. ProcessData stores the member that LateInit and the actions read, and registerServices
 * fetches the guild manager that Init uses. Init subscribes to the role-changed and member-deleted
 * messages. While a role change is pending the content is hidden behind a waiting view, and either
 * reply message closes the popup.
 */
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Modules.Guild.Messages;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Services;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Notification
{
    public class ChangeGuildMemberRoleNotification : AbstractNotification<ChangeRoleNotificationData>
    {
        #region components

        public Text Title;

        public Text Description;

        public Toggle RoleLead;

        public Toggle RoleCoLead;

        public Toggle RoleMember;

        public GameObject WaitingForServerRoot;

        public GameObject ContentRoot;

        #endregion

        #region members

        private IGuildManager _guildManager;

        private IGuildMember _member;

        #endregion

        protected override void ProcessData(ChangeRoleNotificationData data)
        {
            Title.text = data.Title;
            Description.text = Loca.Get("guild_popup_edit_member_text", "memberName", data.Member.Username);
            _member = data.Member;
        }

        protected override void registerServices()
        {
            base.registerServices();
            _guildManager = _serviceLocator.GetService<IGuildManager>();
        }

        protected override void Init()
        {
            base.Init();

            // Only a user who is Lead can pick the Lead toggle.
            RoleLead.interactable = _guildManager.UserMember.Role == GuildMemberRole.Lead;

            // Registered for cleanup so the subscriptions end with the popup; a role-change reply
            // closes it whether or not the change succeeded.
            AddSubscribtionForCleanup(_bus.Subscribe<MemberRoleChangedMessage>(OnMemberRoleChanged));
            AddSubscribtionForCleanup(_bus.Subscribe<MemberDeletedMessage>(OnMemberDeleted));
            
            SetWaitingForServer(false);
        }

        protected override void LateInit()
        {
            base.LateInit();
            // Preselects the member's current role; any role other than CoLead, including Lead,
            // selects the Member toggle.
            if (_member.Role == GuildMemberRole.CoLead)
            {
                RoleCoLead.isOn = true;
            }
            else
            {
                RoleMember.isOn = true;
            }
        }

        public void OnSaveRole()
        {
            // Toggles are checked in the order Lead, CoLead, Member. Example: a CoLead member with
            // the CoLead toggle on gives no change, and the popup just closes.
            GuildMemberRole newRole = (RoleLead.isOn ? GuildMemberRole.Lead : (RoleCoLead.isOn ? GuildMemberRole.CoLead : GuildMemberRole.Member));
            if (newRole != _member.Role)
            {
                // For Lead, the member manager first closes the current popup and asks for
                // confirmation; the waiting view stays until a MemberRoleChangedMessage arrives.
                _guildManager.GetMemberManager().ChangeMemberRole(_member, newRole);
                SetWaitingForServer(true);
            }
            else
            {
                Close();
            }
        }

        public void OnDeleteMember()
        {
            // The member manager asks for confirmation first; deleting another member then
            // publishes MemberDeletedMessage, which closes this popup.
            _guildManager.GetMemberManager().DeleteMember(_member.Id);
        }

        void OnMemberRoleChanged(MemberRoleChangedMessage obj)
        {
            SetWaitingForServer(false);
            Close();
        }
        void OnMemberDeleted(MemberDeletedMessage obj)
        {
            SetWaitingForServer(false);
            Close();
        }

        /// <summary>
        /// Exactly one of the content and the waiting view is active at a time.
        /// </summary>
        private void SetWaitingForServer(bool waiting)
        {
            ContentRoot.SetActive(!waiting);
            WaitingForServerRoot.SetActive(waiting);
        }

    }
}
