using System.Collections.Generic;
using System.Linq;
using LocalDictionary = Allabex.Core.DomainModels.Dictionary.LocalDictionary;

namespace Allabex.Meta.DomainControllers.Models.Dictionary
{
    /// <summary>
    /// The local dictionaries of the desktop application: the modules add them at start-up, and
    /// they are set up when the navigator opens.
    /// </summary>
    public static class LocalDictionaryManager
    {
        public static List<LocalDictionary> Dictionaries
        {
            get { return Core.DomainModels.Dictionary.LocalDictionaryManager.Dictionaries; }
        }

        /// <summary>
        /// Sets the dictionaries up: each code is kept once (the first dictionary added with it),
        /// as the modules may add theirs again when they start anew.
        /// </summary>
        public static void InitLocalDictionaries()
        {
            var codes = new HashSet<string>();
            Dictionaries.RemoveAll(dictionary => !codes.Add(dictionary.Code));
        }

        /// <summary>
        /// The dictionary with the code given, or null when none has it.
        /// </summary>
        public static LocalDictionary GetDictionaryByCode(string code)
        {
            return Dictionaries.FirstOrDefault(dictionary => dictionary.Code == code);
        }
    }
}
