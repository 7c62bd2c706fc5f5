namespace Allabex.SMEV.Utils.Extensions;

/// <summary>
/// Helpers for sequences.
/// </summary>
public static class EnumerableExtension
{
    /// <summary>
    /// The values as text, one after another with the separator between them.
    /// </summary>
    public static string Join<T>(this IEnumerable<T> values, string separator)
    {
        return string.Join(separator, values);
    }
}
