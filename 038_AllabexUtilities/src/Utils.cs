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

    public static string ConvertToString(object value)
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
    /// A date or number written with the format, e.g. "F"; null or DBNull gives an empty string.
    /// </summary>
    public static string ConvertToString(object value, string format)
    {
        if (IsNullOrDBNull(value))
            return string.Empty;
        return value is IFormattable formattable ? formattable.ToString(format, null) : Convert.ToString(value);
    }
}
