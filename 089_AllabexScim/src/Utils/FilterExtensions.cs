using System.Text.RegularExpressions;
using Allabex.Scim.Common;

namespace Allabex.Scim.Utils;

/// <summary>
/// Reading of SCIM filter strings.
/// </summary>
public static class FilterExtensions
{
    private static readonly Regex FILTER = new(@"^\s*(?<attribute>\w+)\s+(?<operator>\w+)\s+""(?<value>[^""]*)""\s*$",
        RegexOptions.CultureInvariant, TimeSpan.FromSeconds(1));

    /// <summary>
    /// Parses one condition such as <c>userName eq "ivanov"</c>; no filter (null or blank) gives
    /// null. An unknown attribute or comparison, or text of another form, throws FormatException.
    /// </summary>
    public static FilterDescriptor ParseFilter(this string filter)
    {
        if (string.IsNullOrWhiteSpace(filter))
            return null;

        var match = FILTER.Match(filter);
        if (!match.Success)
            throw new FormatException($"Фильтр не распознан: {filter}");

        if (!Enum.TryParse(match.Groups["attribute"].Value, true, out AttributeType attribute))
            throw new FormatException($"Атрибут фильтра не поддерживается: {match.Groups["attribute"].Value}");

        if (!Enum.TryParse(match.Groups["operator"].Value, true, out Operator @operator))
            throw new FormatException($"Оператор фильтра не поддерживается: {match.Groups["operator"].Value}");

        return new FilterDescriptor(match.Groups["value"].Value, attribute, @operator);
    }
}
