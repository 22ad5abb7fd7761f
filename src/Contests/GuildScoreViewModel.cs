/*
 * Shows one guild's rank, name and score; setting Score redraws the three texts at once, and a
 * null score blanks them all.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
	public class GuildScoreViewModel : ViewModelBehavior
	{
		public Text Rank;
		public Text Guildname;
		public Text ScoreText;
		private Backend.VOGuildScore _score;
		public Backend.VOGuildScore Score
		{
			get { return _score; }
			set
			{
				_score = value;
				Refresh();
			}
		}

		void Refresh()
		{
			if (_score == null)
			{
				Guildname.text = ScoreText.text = Rank.text = string.Empty;
				return;
			}

			Guildname.text = _score.Guildname;
			Rank.text = _score.Rank.ToString();
			ScoreText.text = _score.Score.ToString();
		}
	}
}
