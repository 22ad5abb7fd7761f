/*
 * Loads numeric constants from a JSON file beside the application on the first Get and reuses them
 * on later calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Services
{
    /// <summary>
    /// The game's fixed numbers, read from Resources/constants.json.
    /// </summary>
    public static class Const
    {
        private static Dictionary<string, double> _constants;

        public static double Get(string key)
        {
            if (_constants == null)
            {
                // A missing or malformed file throws here, on the first call.
                _constants = JsonConvert.DeserializeObject<Dictionary<string, double>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "constants.json")));
            }

            // An unknown key throws KeyNotFoundException.
            return _constants[key];
        }
    }
}
