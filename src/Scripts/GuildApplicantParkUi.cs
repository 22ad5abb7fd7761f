using Assets.Quatatia.Park.Messages;
using GalsaNia.Quatatia.Modules.Guild.Invites;
using GalsaNia.Quatatia.Modules.Windows.Messages;
using GalsaNia.Quatatia.Park;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Scripts
{
    /// <summary>
    /// Shown in the park of a user visited from the guild's invites: who it is, the message of
    /// their invite, and the way back to the own park.
    /// </summary>
    public class GuildApplicantParkUi : ViewModelBehavior
    {
        public Text ApplicantName;
        public Text Message;
        public Button CloseButton;

        private IInstanceManager _instanceManager;
        private IGuildManager _guildManager;

        protected override void registerServices()
        {
            base.registerServices();
            _instanceManager = _serviceLocator.GetService<IInstanceManager>();
            _guildManager = _serviceLocator.GetService<IGuildManager>();
        }

        protected override void Init()
        {
            base.Init();
            Show(false);
            AddSubscribtionForCleanup(_bus.Subscribe<ParkSwitchedMessage>(OnParkSwitched));
            AddSubscribtionForCleanup(_bus.Subscribe<LoadingScreenHiddenMessage>(OnLoadingScreenHidden));
        }

        public void Leave()
        {
            // Enabled again when the loading screen hides, so the way back is taken only once.
            CloseButton.enabled = false;
            _guildManager.GetInviteManager().ReturnToOwnZoo();
        }

        private void OnParkSwitched(ParkSwitchedMessage msg)
        {
            if (_instanceManager.Current.Type == InstanceType.Applicant)
            {
                VOGuildInvite invite = _guildManager.GetInviteManager().GetInviteForCurrentVisit();
                ApplicantName.text = invite.Applicant.Username;
                Message.text = invite.Data.Message;
                CloseButton.enabled = false;
            }
            else
            {
                Show(false);
            }
        }

        /// <summary>
        /// The applicant's park is shown once it has loaded.
        /// </summary>
        private void OnLoadingScreenHidden(LoadingScreenHiddenMessage msg)
        {
            CloseButton.enabled = true;
            Show(_instanceManager.Current.Type == InstanceType.Applicant);
        }

        private void Show(bool shown)
        {
            ApplicantName.gameObject.SetActive(shown);
            Message.gameObject.SetActive(shown);
            CloseButton.gameObject.SetActive(shown);
        }
    }
}
