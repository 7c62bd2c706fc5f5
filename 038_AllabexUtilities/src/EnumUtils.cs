namespace Allabex.Utilities;

using System;

/// <summary>
/// Enumeration helpers for values that arrive as text.
/// </summary>
public static class EnumUtils
{
    /// <summary>
    /// The enumeration member named by the text (or given by its number), ignoring case; throws
    /// when the text names no member.
    /// </summary>
    public static T ConvertToEnum<T>(string value) where T : struct
    {
        return (T)Enum.Parse(typeof(T), value, true);
    }
}
