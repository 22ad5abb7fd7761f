using System.Collections.Generic;
using System.Linq;
using Alvario.Languages;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// The game's art is not shipped, so an icon is a blank sprite known by its name.
    /// </summary>
    public static class IconUtils
    {
        /// <summary>
        /// Null for a missing name.
        /// </summary>
        public static Sprite GetIcon(string name)
        {
            return string.IsNullOrEmpty(name) ? null : Sprite.Create(name);
        }

        public static Sprite GetFlagForLanguage(string languageCode)
        {
            return Sprite.Create("flag_" + languageCode);
        }

        /// <summary>
        /// One dropdown option for each portal language, labelled with its code and flag.
        /// </summary>
        public static List<Dropdown.OptionData> GetLanguageOptions()
        {
            return AlvarioLanguageHelper.PortalLanguageCodes.Select(code => new Dropdown.OptionData(code, GetFlagForLanguage(code))).ToList();
        }
    }
}
