namespace Allabex.Utilities;

using System;

/// <summary>
/// Reads flags stored as database values or text.
/// </summary>
public static class BoolConvertUtils
{
    /// <summary>
    /// A value as a flag: null, DBNull, an empty text, "false", "no" and a number equal to zero are
    /// false; any other number or text is true (a set value such as 047's "zkEach" key, a count of children).
    /// </summary>
    public static bool ConvertToBool(object value)
    {
        if (value == null || value == DBNull.Value)
            return false;
        var text = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Trim();
        if (decimal.TryParse(text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var number))
            return number != 0;
        return text.Length > 0 && !text.Equals("false", StringComparison.OrdinalIgnoreCase) && !text.Equals("no", StringComparison.OrdinalIgnoreCase);
    }
}
