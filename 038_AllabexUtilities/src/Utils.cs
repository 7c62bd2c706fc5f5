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
}
