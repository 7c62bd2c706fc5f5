namespace Allabex.SMEV.Utils.Extensions;

/// <summary>
/// Sequence helpers the format handlers call.
/// </summary>
public static class EnumerableActionExtension
{
    /// <summary>
    /// Runs the action on each item in order.
    /// </summary>
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source)
            action(item);
    }
}
