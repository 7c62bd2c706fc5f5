using System;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict
{
    /// <summary>
    /// A universal dictionary (<see cref="DictionLink"/>) to synchronise with the server of the
    /// task <see cref="Guid"/>, signed in with <see cref="Password"/>.
    /// </summary>
    public class UniDictSyncIdentifier : BaseDictionaryIdentifier
    {
        public int DictionLink { get; set; }

        public string Password { get; set; }
    }
}
