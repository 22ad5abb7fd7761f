using System;
using System.Collections.Generic;
using System.Globalization;

namespace GalsaNia.Quatatia.Helper
{
    public static class DateUtils
    {
        /// <summary>
        /// Now, in milliseconds since 1970-01-01 UTC.
        /// </summary>
        public static long GetTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// Date and time, e.g. "24.12.2024 18:30".
        /// </summary>
        public static string DateString(DateTime date)
        {
            return date.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The time alone for a local time of today, e.g. "18:30", else date and time.
        /// </summary>
        public static string MessageDateString(DateTime date)
        {
            return date.Date == DateTime.Now.Date ? date.ToString("HH:mm", CultureInfo.InvariantCulture) : DateString(date);
        }

        /// <summary>
        /// A duration in days, hours and minutes, e.g. 93784 seconds give "1d 2h 3m"; leading zero
        /// units are left out, and showSeconds adds the seconds ("1d 2h 3m 4s").
        /// </summary>
        public static string timeSpanString(long seconds, bool showSeconds)
        {
            TimeSpan span = TimeSpan.FromSeconds(Math.Max(0, seconds));
            var parts = new List<string>();
            if (span.Days > 0)
            {
                parts.Add(span.Days + "d");
            }
            if (span.Days > 0 || span.Hours > 0)
            {
                parts.Add(span.Hours + "h");
            }
            parts.Add(span.Minutes + "m");
            if (showSeconds)
            {
                parts.Add(span.Seconds + "s");
            }
            return string.Join(" ", parts);
        }
    }
}
