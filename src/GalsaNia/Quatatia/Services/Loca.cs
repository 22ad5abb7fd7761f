using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Services
{
    /// <summary>
    /// The game's texts, read from Resources/texts.json. A text names its placeholders in braces:
    /// Get("key", "name", value) puts value where the text says {name}.
    /// </summary>
    public static class Loca
    {
        private static Dictionary<string, string> _texts;

        public static string Get(string key, params string[] replacements)
        {
            if (_texts == null)
            {
                _texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "texts.json")));
            }

            string text;
            if (!_texts.TryGetValue(key, out text))
            {
                // A missing text shows its key, as the game does for untranslated keys.
                return key;
            }

            for (int i = 0; i + 1 < replacements.Length; i += 2)
            {
                text = text.Replace("{" + replacements[i] + "}", replacements[i + 1]);
            }

            return text;
        }
    }
}
