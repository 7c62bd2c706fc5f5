using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict
{
    /// <summary>
    /// The universal dictionary (<see cref="DictionLink"/>) opened for editing.
    /// </summary>
    public class UniDictEditIdentifier : BaseDictionaryIdentifier
    {
        public int DictionLink { get; set; }
    }
}
