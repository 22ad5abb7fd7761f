using System;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.TextPro
{
    /// <summary>
    /// The game's text component. A long text is split into pages of 200 characters, of which
    /// one is displayed.
    /// </summary>
    public class KaTextGui : Text
    {
        private const int CharactersPerPage = 200;

        /// <summary>
        /// The page displayed, counted from 1.
        /// </summary>
        public int pageToDisplay { get; set; } = 1;

        public KaTextInfo textInfo
        {
            get
            {
                int length = text == null ? 0 : text.Length;
                return new KaTextInfo(Math.Max(1, (length + CharactersPerPage - 1) / CharactersPerPage));
            }
        }
    }
}
