using System.Globalization;

namespace GalsaNia.Quatatia.Helper
{
    public static class StringUtils
    {
        private static readonly NumberFormatInfo NumberFormat = new NumberFormatInfo { NumberGroupSeparator = ".", NumberDecimalSeparator = "," };

        /// <summary>
        /// A whole number with '.' between the thousands, e.g. 12345 gives "12.345"; fractions
        /// are rounded.
        /// </summary>
        public static string FormatNumber(double number)
        {
            return number.ToString("#,0", NumberFormat);
        }
    }
}
