using System;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict
{
    /// <summary>
    /// A universal dictionary (<see cref="DictionLink"/>) as of its date, or the dictionaries of
    /// <see cref="BaseDictionaryIdentifier.ObjectLinks"/>.
    /// </summary>
    public class UniDictIdentifier : BaseDictionaryIdentifier
    {
        public int DictionLink { get; set; }
    }
}
