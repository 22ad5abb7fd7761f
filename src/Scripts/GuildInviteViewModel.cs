using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Invites;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Scripts
{
    /// <summary>
    /// One invite in the guild's invite list: an application to accept or decline, or an
    /// invitation the guild sent, which it can take back. Either way the user's park can be
    /// visited.
    /// </summary>
    public class GuildInviteViewModel : ViewModelBehavior
    {
        public Image Avatar;
        public Text Username;
        public Text Level;
        public Text Message;
        public Button AcceptButton;
        public Button DeclineButton;
        public Button RemoveButton;

        private VOGuildInvite _invite;
        private IGuildInviteManager _inviteManager;

        private IGuildInviteManager InviteManager
        {
            get { return _inviteManager ?? (_inviteManager = ServiceLocator.Instance.GetService<IGuildManager>().GetInviteManager()); }
        }

        /// <summary>
        /// Setting the invite redraws the row; null hides it.
        /// </summary>
        public VOGuildInvite Invite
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

            Avatar.sprite = IconUtils.GetIcon(_invite.Applicant.AvatarId);
            Username.text = _invite.Applicant.Username;
            Level.text = _invite.Applicant.Level.ToString();
            Message.text = _invite.Data.Message;
            AcceptButton.gameObject.SetActive(!_invite.Data.CreatedByGuild);
            DeclineButton.gameObject.SetActive(!_invite.Data.CreatedByGuild);
            RemoveButton.gameObject.SetActive(_invite.Data.CreatedByGuild);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// The window shows its spinner until the invites are fetched again after the reply, as
        /// for decline and remove.
        /// </summary>
        public void OnAcceptClicked()
        {
            InviteManager.AcceptInvite(_invite.Data.Id);
            SendMessageUpwards("OnUpdateInvites");
        }

        public void OnDeclineClicked()
        {
            InviteManager.DeclineInvite(_invite.Data.Id);
            SendMessageUpwards("OnUpdateInvites");
        }

        public void OnRemoveClicked()
        {
            InviteManager.RemoveInviteSentByGuild(_invite.Data.Id);
            SendMessageUpwards("OnUpdateInvites");
        }

        /// <summary>
        /// The window closes for the visit; returning to the own park opens it again.
        /// </summary>
        public void OnVisitClicked()
        {
            InviteManager.VisitApplicantZoo(_invite.Data.UserId, _invite.Applicant.Username);
            SendMessageUpwards("VisitApplicant");
        }
    }
}
