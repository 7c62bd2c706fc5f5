namespace Allabex.ServiceFias.Extensions;

public static class DictionaryExtensions
{
    /// <summary>
    /// Adds every pair; a key already present throws.
    /// </summary>
    public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<KeyValuePair<TKey, TValue>> items)
    {
        foreach (var item in items)
            dictionary.Add(item.Key, item.Value);
    }
}
