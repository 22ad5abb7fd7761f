/*
 * Switches park HUD elements between the own-park set and the visited guild member's park set as
 * parks change. ParkSwitchedMessage records which park is current. For a guild member park, the
 * close button is disabled and the foreign layout is applied only once LoadingScreenHiddenMessage
 * arrives. A switch to the main park applies the own layout at once.
 */
using Assets.Quatatia.Park.Messages;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Windows.Messages;
using GalsaNia.Quatatia.Park;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Scripts {
    public class GuildMemberParkUi : ViewModelBehavior {
        public GameObject[] ForeignParkUi;
        public GameObject[] OwnParkUi;

        public Button CloseButton;
        public Text MemberName;

        private IInstanceManager _instanceManager;
        private IGuildManager _guildManager;
        /// <summary>
        /// Starts true, so a loading screen hidden before any switch leaves the layout as it is.
        /// </summary>
        private bool _isOwnPark = true;

        protected override void Init() {
            base.Init();
            AddSubscribtionForCleanup(_bus.Subscribe<ParkSwitchedMessage>(OnParkSwitched));
            AddSubscribtionForCleanup(_bus.Subscribe<LoadingScreenHiddenMessage>(OnLoadingScreenHidden));
        }

        protected override void registerServices() {
            base.registerServices();
            _instanceManager = _serviceLocator.GetService<IInstanceManager>();
            _guildManager = _serviceLocator.GetService<IGuildManager>();
        }

        public void Leave() {
            // The close button stays disabled until the next loading screen is hidden.
            CloseButton.enabled = false;
            _guildManager.GetMemberManager().ReturnToOwnZoo();
        }

        private void OnLoadingScreenHidden(LoadingScreenHiddenMessage obj) {
            CloseButton.enabled = true;
            if (_isOwnPark == false) {
                Refresh(foreignPark: true);
            }
        }

        private void OnParkSwitched(ParkSwitchedMessage obj) {
            // Instance types other than GuildMember and Main leave the state unchanged.
            if (_instanceManager.Current.Type == InstanceType.GuildMember) {
                _isOwnPark = false;
                CloseButton.enabled = false;
                MemberName.text = _guildManager.GetMemberManager().CurrentlyVisitedUsername;
            } else if (_instanceManager.Current.Type == InstanceType.Main) {
                _isOwnPark = true;
                Refresh(foreignPark: false);
            }
        }

        private void Refresh(bool foreignPark) {
            foreach (var go in ForeignParkUi) {
                go.SetActive(foreignPark);
            }
            foreach (var go in OwnParkUi) {
                go.SetActive(!foreignPark);
            }
        }
    }
}
