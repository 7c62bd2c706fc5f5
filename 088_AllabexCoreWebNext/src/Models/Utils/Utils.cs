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
    public static bool IsStringEmpty(this object stringA)
    {
        var text = stringA == null || stringA == DBNull.Value ? string.Empty : stringA.ToString().Trim().ToLower();
        return text.Length == 0 || text == "null" || text == "\"null\"" || text == "na" || text == "undefined";
    }

    /// <summary>
    /// Pairs comma-separated names with comma-separated values by position, both trimmed:
    /// "@cMode, @maket_code" with "list, M1" gives @cMode=list, @maket_code=M1. A name with no value
    /// gets null; no names give an empty dictionary.
    /// </summary>
    public static Allabex.Core.Collections.SerializableStringDictionary StringDictionaryBySv(this string names, string values)
    {
        var result = new Allabex.Core.Collections.SerializableStringDictionary();
        if (string.IsNullOrEmpty(names))
            return result;
        var valueList = (values ?? string.Empty).Split(',');
        var nameList = names.Split(',');
        for (var i = 0; i < nameList.Length; i++)
            result[nameList[i].Trim()] = i < valueList.Length ? valueList[i].Trim() : null;
        return result;
    }
}
