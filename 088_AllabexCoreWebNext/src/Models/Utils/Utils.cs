namespace Allabex.Core.WebNext.Models.Utils;

/// <summary>
/// Helpers for the values the web client sends.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Treats null, whitespace, DBNull and the literals null, "null", na and undefined (any case,
    /// trimmed) as empty; the client sends these for values it has not set.
    /// </summary>
    public static bool IsStringEmpty(object stringA)
    {
        var text = stringA == null || stringA == DBNull.Value ? string.Empty : stringA.ToString().Trim().ToLower();
        return text.Length == 0 || text == "null" || text == "\"null\"" || text == "na" || text == "undefined";
    }
}
