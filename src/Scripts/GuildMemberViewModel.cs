/*
 * Shows one guild member's name, avatar, role and rank, refreshing whenever Member is set; the
 * role, rank and tooltip widgets are optional and skipped when not assigned.
 */
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.ToolTips;
using GalsaNia.Quatatia.Services;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace GalsaNia.Quatatia.Modules.Guild.Scripts {
    public class GuildMemberViewModel : MonoBehaviour, ITextToolTipProvider {
        public Image AvatarImage;
        public Text Name;
        public Image RoleIcon;
        public Text RoleTitle;

        public Image RankIcon;
        public Text RankTitle;

        public TextToolTipTrigger RoleTooltip;
        public TextToolTipTrigger RankTooltip;

        private IGuildMember _member;

        public IGuildMember Member {
            get { return _member; }
            set {
                _member = value;
                Refresh();
            }
        }

        private void Refresh() {
            if (_member == null) {
                // Hiding on null lets GuildMemberSlotViewModel pass an empty slot's null member
                // straight through.
                gameObject.SetActive(false);
            } else {
                Name.text = _member.Username;
                AvatarImage.sprite = IconUtils.GetIcon(_member.AvatarId);
                if (RoleTooltip != null) {
                    // Keys come from the role name in lower case, so a Role of Officer gives
                    // tt_guild_member_window_role_text_officer and guild_role_officer.
                    RoleTooltip.TextLocaKey = string.Format("tt_guild_member_window_role_text_{0}", _member.Role.ToString().ToLowerInvariant());
                }
                if (RoleTitle != null) {
                    RoleTitle.text = Loca.Get("guild_role_" + _member.Role.ToString().ToLowerInvariant());
                }
                if (RoleIcon != null) {
                    RoleIcon.sprite = IconUtils.GetIcon(_member.Role.GetIconName());
                    RoleIcon.enabled = true;
                }

                if (RankTooltip != null) {
                    // Rank keys embed the member's Level, so level 3 gives
                    // tt_guild_member_window_rank_3_text, window_guild_member_detail_rank_3_title
                    // and icon_member_rank_3.
                    RankTooltip.TextLocaKey = "tt_guild_member_window_rank_" + _member.Level + "_text";    
                }
                if (RankTitle != null) {
                    RankTitle.text = Loca.Get("window_guild_member_detail_rank_" + _member.Level + "_title");
                }
                if (RankIcon != null) {
                    RankIcon.sprite = IconUtils.GetIcon("icon_member_rank_" + _member.Level);
                }

                gameObject.SetActive(true);
            }
        }

        public string ToolTipTitle { get; private set; }

        public string ToolTipText { get; private set; }
    }
}
