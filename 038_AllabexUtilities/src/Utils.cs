namespace Allabex.Utilities;

using System;
using System.Threading;

/// <summary>
/// Common value helpers that the parts call as <c>Utils.*</c>.
/// </summary>
public static class Utils
{
    private static int s_lastLink = Environment.TickCount & int.MaxValue;

    public static bool IsNullOrDBNull(object value)
    {
        return value == null || value == DBNull.Value;
    }

    public static bool IsDBNull(object value)
    {
        return value is DBNull;
    }

    /// <summary>
    /// True for null, DBNull and a value whose text is empty.
    /// </summary>
    public static bool IsNullOrDBNullOrEmpty(object value)
    {
        return IsNullOrDBNull(value) || string.IsNullOrEmpty(Convert.ToString(value));
    }

    /// <summary>
    /// True for null, an empty string and an empty collection.
    /// </summary>
    public static bool IsNullOrEmpty(this object value)
    {
        return value switch
        {
            null => true,
            string text => text.Length == 0,
            System.Collections.ICollection collection => collection.Count == 0,
            _ => false
        };
    }

    /// <summary>
    /// True for null, DBNull or a value whose text is empty.
    /// </summary>
    public static bool IsDBNullOrEmpty(object value)
    {
        return IsNullOrDBNull(value) || Convert.ToString(value).Length == 0;
    }

    public static string ConvertToString(this object value)
    {
        return IsNullOrDBNull(value) ? string.Empty : Convert.ToString(value);
    }

    /// <summary>
    /// A new positive 31-bit link, unique within the process.
    /// </summary>
    public static int GetULink31()
    {
        return Interlocked.Increment(ref s_lastLink) & int.MaxValue;
    }

    /// <summary>
    /// 0 for null or DBNull; otherwise the value converted to int with the invariant culture.
    /// </summary>
    public static int ConvertToInt(object value)
    {
        return IsNullOrDBNull(value) ? 0 : Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 0 for null, DBNull or an empty text; otherwise the value converted to decimal with the
    /// invariant culture.
    /// </summary>
    public static decimal ConvertToDecimal(object value)
    {
        return IsNullOrDBNullOrEmpty(value) ? 0m : Convert.ToDecimal(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A date or number written with the format, e.g. "F"; null or DBNull gives an empty string.
    /// </summary>
    public static string ConvertToString(object value, string format)
    {
        if (IsNullOrDBNull(value))
            return string.Empty;
        return value is IFormattable formattable ? formattable.ToString(format, null) : Convert.ToString(value);
    }

    /// <summary>
    /// The value as int: an integer value as it is, anything else parsed from its text with the
    /// invariant culture; false (and 0) for null, DBNull and text that is no integer.
    /// </summary>
    public static bool TryToInt(object value, out int result)
    {
        if (value is int number)
        {
            result = number;
            return true;
        }
        return int.TryParse(ConvertToString(value), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out result);
    }

    /// <summary>
    /// True for a number below zero, or a text that reads (invariant culture) as one; a negative
    /// link names a record not saved yet.
    /// </summary>
    public static bool IsNegative(this object value)
    {
        return decimal.TryParse(ConvertToString(value), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var number)
               && number < 0;
    }

    /// <summary>
    /// The value as a date: a date as it stands, a text read in the current culture or else the
    /// invariant one; DateTime.MinValue for null, DBNull or a text that is no date.
    /// </summary>
    public static DateTime ConvertToDateTime(object value)
    {
        if (value is DateTime date)
            return date;
        var text = ConvertToString(value);
        if (DateTime.TryParse(text, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out date)
            || DateTime.TryParse(text, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date))
            return date;
        return DateTime.MinValue;
    }
}
