using System;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// A point in time as whole seconds since 1970-01-01 UTC, the form the server sends.
    /// </summary>
    public class EpochTime : IComparable<EpochTime>
    {
        private readonly long _seconds;

        public EpochTime(long seconds)
        {
            _seconds = seconds;
        }

        public static EpochTime NOW()
        {
            return new EpochTime(DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        }

        public DateTime DateTime
        {
            get { return DateTimeOffset.FromUnixTimeSeconds(_seconds).UtcDateTime; }
        }

        public long ToLong()
        {
            return _seconds;
        }

        public long ToLongMilliseconds()
        {
            return _seconds * 1000;
        }

        /// <summary>
        /// Seconds from now until this time, zero once it has passed.
        /// </summary>
        public long GetRemainingSeconds()
        {
            return Math.Max(0, _seconds - NOW()._seconds);
        }

        public int CompareTo(EpochTime other)
        {
            return _seconds.CompareTo(other._seconds);
        }

        public static bool operator <(EpochTime a, EpochTime b)
        {
            return a.CompareTo(b) < 0;
        }

        public static bool operator >(EpochTime a, EpochTime b)
        {
            return a.CompareTo(b) > 0;
        }

        public override string ToString()
        {
            return _seconds.ToString();
        }
    }
}
