namespace Allabex.SMEV.Utils.Extensions;

/// <summary>
/// Dictionary helpers of the SMEV services.
/// </summary>
public static class DictionaryExtension
{
    /// <summary>
    /// Runs the action for each pair of the dictionary.
    /// </summary>
    public static void ForEach<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, Action<KeyValuePair<TKey, TValue>> action)
    {
        foreach (var pair in dictionary)
            action(pair);
    }
}
