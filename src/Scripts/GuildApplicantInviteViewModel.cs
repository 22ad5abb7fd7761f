using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Invites;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Scripts
{
    /// <summary>
    /// One invite in the user's invite list: the user's own application, which can be withdrawn,
    /// or a guild's invitation to accept or decline.
    /// </summary>
    public class GuildApplicantInviteViewModel : ViewModelBehavior
    {
        public Text GuildName;
        public Image LanguageFlag;
        public Text Level;
        public Text Members;
        public Text Message;
        public Button WithdrawButton;
        public Button AcceptButton;
        public Button DeclineButton;

        private VOApplicantGuildInvite _invite;
        private IGuildInviteManager _inviteManager;

        private IGuildInviteManager InviteManager
        {
            get { return _inviteManager ?? (_inviteManager = ServiceLocator.Instance.GetService<IGuildManager>().GetInviteManager()); }
        }

        /// <summary>
        /// Setting the invite redraws the row; null hides it.
        /// </summary>
        public VOApplicantGuildInvite Invite
        {
            get { return _invite; }
            set
            {
                _invite = value;
                Refresh();
            }
        }

        private void Refresh()
        {
            if (_invite == null)
            {
                gameObject.SetActive(false);
                return;
            }

            GuildName.text = _invite.Guild.Name;
            LanguageFlag.sprite = IconUtils.GetFlagForLanguage(_invite.Guild.LanguageCode);
            Level.text = _invite.Guild.CurrentLevel.ToString();
            Members.text = _invite.Guild.CurrentMembers + "/" + _invite.Guild.MaxMembers;
            Message.text = _invite.Data.Message;
            WithdrawButton.gameObject.SetActive(!_invite.Data.CreatedByGuild);
            AcceptButton.gameObject.SetActive(_invite.Data.CreatedByGuild);
            DeclineButton.gameObject.SetActive(_invite.Data.CreatedByGuild);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// The window shows its spinner until the invites are fetched again after the reply, as
        /// for declining.
        /// </summary>
        public void OnWithdrawClicked()
        {
            InviteManager.RemoveInvite(_invite.Data.Id);
            SendMessageUpwards("OnDeletedInvite");
        }

        public void OnDeclineClicked()
        {
            InviteManager.DeclineInviteSentByGuild(_invite.Data.Id);
            SendMessageUpwards("OnDeletedInvite");
        }

        /// <summary>
        /// Joining the guild ends the list, so the window closes; the reply shows a popup and
        /// loads the guild.
        /// </summary>
        public void OnAcceptClicked()
        {
            InviteManager.AcceptInviteSentByGuild(_invite.Data.Id);
            SendMessageUpwards("OnCloseClicked");
        }
    }
}
