namespace Allabex.Utilities;

using System;

/// <summary>
/// Reads flags stored as database values or text.
/// </summary>
public static class BoolConvertUtils
{
    /// <summary>
    /// A value as a flag: true, 1, "1", "true" or "yes" (any case) are true; anything else,
    /// null and DBNull included, is false.
    /// </summary>
    public static bool ConvertToBool(object value)
    {
        if (value == null || value == DBNull.Value)
            return false;
        var text = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Trim();
        return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase) || text.Equals("yes", StringComparison.OrdinalIgnoreCase);
    }
}
