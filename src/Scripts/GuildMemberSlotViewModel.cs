/*
 * Shows a guild member slot as occupied, empty or locked, and reports clicks upward.
 */
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Guild.Scripts {
    public class GuildMemberSlotViewModel : MonoBehaviour {
        public GuildMemberViewModel OccupiedState;
        public GameObject EmptyState;
        public GameObject LockedState;

        private GuildMemberSlotData _data;

        public GuildMemberSlotData Data {
            get { return _data; }
            set {
                _data = value;
                Refresh();
            }
        }

        /// <summary>
        /// Null data hides the slot; a null Member also hides OccupiedState, since
        /// GuildMemberViewModel hides itself on null.
        /// </summary>
        private void Refresh() {
            if (_data == null) {
                gameObject.SetActive(false);
            } else {
                OccupiedState.Member = _data.Member;
                EmptyState.SetActive(_data.Member == null && !_data.Locked);
                LockedState.SetActive(_data.Member == null && _data.Locked);
                gameObject.SetActive(true);
            }
        }

        public void OnSlotClicked() {
            // Unity calls SlotSelected with the slot data on this object and on every ancestor
            // that has it, such as GuildMemberWindow.
            SendMessageUpwards("SlotSelected", _data);
        }
    }
}
