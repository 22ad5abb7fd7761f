/*
 * Fills one search-result row from a GuildSuggestionResult. Assigning Suggestion stores it and
 * calls Refresh, which either hides the row or copies the name, flag, level and member count into
 * the UI fields and shows it. A click sends the stored suggestion up the hierarchy.
 */
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Backend;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild
{
    /// <summary>
    /// One guild found by the search.
    /// </summary>
    public class GuildSuggestionViewModel : MonoBehaviour
    {
        /// <summary>
        /// Set in the inspector; Refresh writes to all four.
        /// </summary>
        public Text GuildName;
        public Image LanguageFlag;
        public Text Level;
        public Text Members;

        private GuildSuggestionResult _suggestion;

        /// <summary>
        /// Setting the guild redraws the row; null hides it.
        /// </summary>
        public GuildSuggestionResult Suggestion
        {
            get { return _suggestion; }
            set
            {
                _suggestion = value;
                Refresh();
            }
        }

        private void Refresh()
        {
            if (_suggestion == null)
            {
                // A hidden row keeps the texts of the last guild it showed.
                gameObject.SetActive(false);
                return;
            }

            GuildName.text = _suggestion.Name;
            LanguageFlag.sprite = IconUtils.GetFlagForLanguage(_suggestion.LanguageCode);
            Level.text = _suggestion.CurrentLevel.ToString();
            // Shows current over maximum members, e.g. 12 of 30 slots reads "12/30".
            Members.text = _suggestion.CurrentMembers + "/" + _suggestion.MaxMembers;
            gameObject.SetActive(true);
        }

        public void OnClick()
        {
            // Reaches the search window's OnGuildSuggestionSelected by name.
            SendMessageUpwards("OnGuildSuggestionSelected", _suggestion);
        }
    }
}
