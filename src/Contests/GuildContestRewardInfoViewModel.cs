/*
 * Shows one reward tier row: rank range, guild XP and parts percentage. One of two backgrounds is
 * shown, depending on whether the tier is highlighted. SetData redraws at once, and a null tier
 * hides the row.
 */
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Backend;
using GalsaNia.Quatatia.Modules.Notifications;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
    public class GuildContestRewardInfoViewModel : ViewModelBehavior
    {
        public GameObject ActiveBase;
        public Image HighlightedBg;
        public Image NormalBg;
        public Text Rank;
        public Text Xp;
        public Text Parts;

        private GuildContestRewardInfo _info;
        private bool _highlight;

        public void SetData(GuildContestRewardInfo info, bool highlight)
        {
            _info = info;
            _highlight = highlight;
            Refresh();
        }

        private void Refresh()
        {
            if (_info == null)
            {
                ActiveBase.SetActive(false);
                return;
            }

            ActiveBase.SetActive(true);

            HighlightedBg.enabled = _highlight;
            NormalBg.enabled = !_highlight;

            // A range is shown only for a positive MinRank below MaxRank. For example, 4 and 10
            // give "4-10", while 0 and 3, or 3 and 3, give just "3".
            if (_info.MinRank < _info.MaxRank && _info.MinRank > 0)
                Rank.text = _info.MinRank + "-" + _info.MaxRank;
            else
                Rank.text = _info.MaxRank.ToString();

            Xp.text = _info.GuildXp.ToString();
            // PartsPercent is shown as is with a percent sign, so 25 becomes "25%".
            Parts.text = _info.PartsPercent + "%";
        }
    }
}
