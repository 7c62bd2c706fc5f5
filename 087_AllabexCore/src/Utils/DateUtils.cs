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
        /// The last day of the reporting period of kind <paramref name="periodType"/>, number <paramref name="periodNumber"/>
        /// in <paramref name="year"/>. Which kind each number of a period type stands for is shown in no part, so this refuses.
        /// </summary>
        public static DateTime GetPeriodEnd(int periodType, int periodNumber, int year)
        {
            throw new NotSupportedException("Which kind of reporting period each period type number stands for (and so where a period ends) is shown in no part.");
        }

        /// <summary>
        /// The full name of the reporting period of kind <paramref name="periodType"/>, number <paramref name="periodNumber"/>
        /// in <paramref name="year"/>. Which kind each number of a period type stands for is shown in no part, so this refuses.
        /// </summary>
        public static string GetPeriodFullName(int periodType, int periodNumber, int? year)
        {
            throw new NotSupportedException("Which kind of reporting period each period type number stands for (and so its name) is shown in no part.");
        }

        /// <summary>
        /// The period type a form of the period types <paramref name="formPeriodTypes"/> (bits) is reported in when the
        /// period of type <paramref name="periodType"/> is chosen. The kinds the numbers stand for are shown in no part, so this refuses.
        /// </summary>
        public static int GetPeriodType(byte formPeriodTypes, byte periodType)
        {
            throw new NotSupportedException("Which kind of reporting period each period type number stands for is shown in no part.");
        }

        /// <summary>
        /// The number, in the period type of a form of the period types <paramref name="formPeriodTypes"/>, of the period
        /// <paramref name="periodNumber"/> of type <paramref name="periodType"/>. The kinds are shown in no part, so this refuses.
        /// </summary>
        public static int GetCorrectPeriodNumber(byte formPeriodTypes, byte periodType, int periodNumber)
        {
            throw new NotSupportedException("Which kind of reporting period each period type number stands for is shown in no part.");
        }

        /// <summary>
        /// Whether the form of the dictionary row <paramref name="formRow"/> is filled in the period
        /// (<paramref name="year"/>, <paramref name="periodType"/>, <paramref name="periodNumber"/>).
        /// Which periods a form takes is shown in no part, so it refuses.
        /// </summary>
        public static bool IsFormInPeriod(System.Data.DataRow formRow, int year, int periodType, int periodNumber)
        {
            throw new NotSupportedException("Which periods a report form is filled in is shown in no part.");
        }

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

        /// <summary>
        /// Typed date text in the current culture's short form (e.g. "5.3.2024" is "05.03.2024" where
        /// that form is dd.MM.yyyy); text that is no date comes back unchanged.
        /// </summary>
        public static string CorrectDateString(string date)
        {
            DateTime result;
            return DateTime.TryParse(date, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out result) ? result.ToShortDateString() : date;
        }
    }
}
