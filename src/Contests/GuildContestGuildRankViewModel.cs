/*
 * Shows one guild member's contest entry as a row. Assigning Rank stores the value and redraws the
 * row at once, and a null rank hides Base instead of clearing the texts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
	public class GuildContestGuildRankViewModel : ViewModelBehavior
	{
        public GameObject Base;
        public Text Username;
        public Text Score;
        public Text RankText;

        private GuildContestGuildRank _rank;
        public GuildContestGuildRank Rank
        {
            get { return _rank; }
            // The setter is the only place the row is redrawn, so editing fields of the same
            // GuildContestGuildRank object does not update the texts.
            set { _rank = value;
                Refresh();
        }
        }

        private void Refresh()
        {
            if (_rank == null)
            {
                Base.SetActive(false);
                return;
            }

            Base.SetActive(true);
            Username.text = _rank.Username;
            Score.text = _rank.Score.ToString();
            RankText.text = _rank.Rank.ToString();
            }
        }
    }
