using System.Collections.Generic;

namespace Allabex.Core.DomainModels.Dictionary
{
    /// <summary>
    /// The local dictionaries the application registers at its start.
    /// </summary>
    public static class LocalDictionaryManager
    {
        public static List<LocalDictionary> Dictionaries { get; } = new List<LocalDictionary>();
    }
}
