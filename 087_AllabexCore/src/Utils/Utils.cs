using System;
using System.Globalization;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// Checks and conversions of values as they come from the database and the user interface:
    /// null, DBNull and the empty string count as "no value".
    /// </summary>
    public static class Utils
    {
        private static int s_lastLink;

        /// <summary>
        /// A new positive 31-bit link, unique within the process.
        /// </summary>
        public static int GetULink31()
        {
            return System.Threading.Interlocked.Increment(ref s_lastLink) & int.MaxValue;
        }

        /// <summary>
        /// True for a number below zero, or a text that reads (invariant culture) as one; a negative
        /// link names a record not saved yet.
        /// </summary>
        public static bool IsNegative(this object value)
        {
            decimal number;
            return decimal.TryParse(ConvertToString(value), NumberStyles.Number, CultureInfo.InvariantCulture, out number)
                   && number < 0;
        }

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// True for null and for a value whose text is empty (DBNull among them).
        /// </summary>
        public static bool IsNullOrEmpty(this object value)
        {
            return value == null || value.ToString().Length == 0;
        }

        public static bool IsNullOrDBNull(this object value)
        {
            return value == null || value is DBNull;
        }

        /// <summary>
        /// True for DBNull and for a value whose text is empty; false for null.
        /// </summary>
        public static bool IsDBNullOrEmpty(this object value)
        {
            return value is DBNull || (value != null && value.ToString().Length == 0);
        }

        public static bool IsNullOrDBNullOrEmpty(this object value)
        {
            return value == null || value is DBNull || value.ToString().Length == 0;
        }

        /// <summary>
        /// The value as an integer; 0 for no value.
        /// </summary>
        public static int ConvertToInt(object value)
        {
            return IsNullOrDBNullOrEmpty(value) ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value as a decimal; 0 for no value.
        /// </summary>
        public static decimal ConvertToDecimal(object value)
        {
            return IsNullOrDBNullOrEmpty(value) ? 0m : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value as text; the empty string for null and DBNull.
        /// </summary>
        public static string ConvertToString(object value)
        {
            return IsNullOrDBNull(value) ? string.Empty : value.ToString();
        }

        /// <summary>
        /// True when the value equals one of the values of the list.
        /// </summary>
        public static bool InList(this object value, params object[] list)
        {
            foreach (var item in list)
            {
                if (Equals(value, item))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The count with the noun in the Russian form it takes after it ("1 символ",
        /// "3 символа", "5 символов"); for nouns that end in a consonant.
        /// </summary>
        public static string GetNumber(string noun, int count)
        {
            var lastTwo = Math.Abs(count) % 100;
            var last = lastTwo % 10;
            string ending;
            if (lastTwo >= 11 && lastTwo <= 14)
                ending = "ов";
            else if (last == 1)
                ending = "";
            else if (last >= 2 && last <= 4)
                ending = "а";
            else
                ending = "ов";
            return count + " " + noun + ending;
        }
    }
}
