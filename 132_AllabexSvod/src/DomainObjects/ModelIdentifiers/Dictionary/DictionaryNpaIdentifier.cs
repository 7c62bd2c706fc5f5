using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary
{
    /// <summary>
    /// A dictionary of regulatory acts (the registers of expenditure obligations, the Electronic
    /// Budget's dictionaries) opened by the code of its entity (<see cref="EntityID"/>).
    /// </summary>
    public class DictionaryNpaIdentifier : BaseDictionaryIdentifier
    {
        public string EntityID { get; set; }
    }
}
