namespace Allabex.ServiceFias.Extensions;

public static class StringExtensions
{
    /// <summary>
    /// Equals, ordinal and ignoring case.
    /// </summary>
    public static bool EqualsOIC(this string value, string other)
    {
        return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
    }
}
