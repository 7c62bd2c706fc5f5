using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.RRO
{
    /// <summary>
    /// A list of the regulatory acts of a register of expenditure obligations (RRO) opened by its entity's code.
    /// </summary>
    public class DictionaryRRONpaIdentifier : BaseDictionaryIdentifier
    {
        /// <summary>The code of the entity the list shows.</summary>
        public string EntityID { get; set; }
    }
}
