// Stand-in for the third-party Alvario.Languages.AlvarioLanguageHelper: only what the guild module calls.
using System.Collections.Generic;
using System.Globalization;

namespace Alvario.Languages
{
	public static class AlvarioLanguageHelper
	{
		/// <summary>
		/// The languages the game portal offers, as two-letter codes.
		/// </summary>
		public static IReadOnlyList<string> PortalLanguageCodes { get; } = new[] { "en", "de", "fr", "es", "it", "pt", "nl", "pl", "ru", "tr" };

		/// <summary>
		/// The two-letter code of the current UI culture, e.g. "de" for de-AT.
		/// </summary>
		public static string GetSystemLanguageCode()
		{
			return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
		}
	}
}
