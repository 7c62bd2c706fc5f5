using System;
using System.Globalization;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// Dates as text: the compact yyyyMMdd form, the database form and the user's (current culture) form.
    /// </summary>
    public static class DateUtils
    {
        private const string CompactFormat = "yyyyMMdd";
        private const string DBFormat = "yyyy-MM-dd HH:mm:ss.fff";

        /// <summary>
        /// The date as database text, yyyy-MM-dd HH:mm:ss.fff.
        /// </summary>
        public static string ToDBFormatString(DateTime date)
        {
            return date.ToString(DBFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The date of yyyyMMdd text (e.g. "20240305" is 5 March 2024).
        /// </summary>
        public static DateTime ToDateTime(string date)
        {
            return DateTime.ParseExact(date, CompactFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Stored date text (yyyyMMdd or the database form) in the form of the current culture, so
        /// DateTime.Parse reads it; other text comes back unchanged.
        /// </summary>
        public static string ToFormatString(string date)
        {
            DateTime result;
            if (DateTime.TryParseExact(date, new[] { CompactFormat, DBFormat, "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd" },
                CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                return result.ToString(CultureInfo.CurrentCulture);
            }
            return date;
        }
    }
}
