using UnityEngine;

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
    }
}
