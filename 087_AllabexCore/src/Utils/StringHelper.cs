using System;
using System.Globalization;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// Text helpers of the client: reading flags written as text ("true"/"1", "false"/"0", "yes"/"no",
    /// "on"/"off") and cutting text safely.
    /// </summary>
    public static class StringHelper
    {
        public static bool IsFalseString(this string source)
        {
            return String.Compare(source, Boolean.FalseString, StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(source, "0", StringComparison.OrdinalIgnoreCase) == 0;
        }

        public static bool IsTrueString(this string source)
        {
            return String.Compare(source, Boolean.TrueString, StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(source, "1", StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// An unrecognised value gives defaultValue.
        /// </summary>
        public static bool ParseBoolean(this string source, bool defaultValue)
        {
            bool? val = ParseBoolean(source, (bool?)defaultValue);
            return val.HasValue && val.Value;
        }

        public static bool? ParseBoolean(this string source, bool? defaultValue)
        {
            if (String.IsNullOrEmpty(source))
                return defaultValue;

            var text = source.Trim();
            if (text.IsTrueString())
                return true;
            if (text.IsFalseString())
                return false;

            int number;
            if (Int32.TryParse(text, NumberStyles.Integer, NumberFormatInfo.CurrentInfo, out number))
            {
                switch (number)
                {
                    case 0:
                        return false;
                    case 1:
                        return true;
                    default:
                        return defaultValue;
                }
            }

            if (String.Compare(text, "no", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(text, "off", StringComparison.OrdinalIgnoreCase) == 0)
                return false;

            if (String.Compare(text, "yes", StringComparison.OrdinalIgnoreCase) == 0 ||
                String.Compare(text, "on", StringComparison.OrdinalIgnoreCase) == 0)
                return true;

            return defaultValue;
        }

        /// <summary>
        /// The rest of the text from start (negative: counted from the end); empty where nothing is left.
        /// </summary>
        public static string SubString(this string str, int start)
        {
            return SubString(str, start, string.IsNullOrEmpty(str) ? 0 : str.Length);
        }

        /// <summary>
        /// Part of the text from start (negative: counted from the end) of len characters (negative: that
        /// many kept off the end); empty where nothing is left.
        /// </summary>
        public static string SubString(this string str, int start, int len)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;
            if (start > str.Length)
                return string.Empty;
            if (start < 0)
                start = str.Length + start;
            if (start < 0)
                start = 0;
            if (len < 0)
                len = str.Length - start + len;
            if (len <= 0)
                return string.Empty;
            if (start + len > str.Length)
                len = str.Length - start;
            return str.Substring(start, len);
        }

        /// <summary>
        /// The items as text, joined by <paramref name="separator"/>.
        /// </summary>
        public static string ToString<T>(System.Collections.Generic.IEnumerable<T> items, string separator)
        {
            return string.Join(separator, System.Linq.Enumerable.Select(items, item => Convert.ToString(item)));
        }

        /// <summary>
        /// The items as text, joined by <paramref name="separator"/>.
        /// </summary>
        public static string ToString<T>(System.Collections.Generic.IEnumerable<T> items, char separator)
        {
            return ToString(items, separator.ToString());
        }

        /// <summary>
        /// The text in UTF-8 as a Base64 string.
        /// </summary>
        public static string ConvertToBase64String(this string data)
        {
            return ConvertToBase64String(data, System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// The text in <paramref name="encoding"/> as a Base64 string.
        /// </summary>
        public static string ConvertToBase64String(this string data, System.Text.Encoding encoding)
        {
            return Convert.ToBase64String(encoding.GetBytes(data));
        }

        /// <summary>
        /// The text that <paramref name="base64"/> encodes in <paramref name="encoding"/>.
        /// </summary>
        public static string ConvertFromBase64String(string base64, System.Text.Encoding encoding)
        {
            return encoding.GetString(Convert.FromBase64String(base64));
        }

        /// <summary>
        /// string.Format with the string as the format.
        /// </summary>
        public static string FormatStr(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>
        /// The text as a single-quoted SQL literal (quotes doubled); null and empty both become ''.
        /// </summary>
        public static string ToDBAwareString(this string source)
        {
            if (!string.IsNullOrEmpty(source))
                return "'" + source.Replace("'", "''") + "'";

            return "''";
        }
    }
}
