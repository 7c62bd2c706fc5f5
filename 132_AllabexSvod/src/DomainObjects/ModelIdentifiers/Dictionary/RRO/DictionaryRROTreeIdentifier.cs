using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.RRO
{
    /// <summary>
    /// The tree of a register of expenditure obligations (RRO) opened by its entity's code.
    /// </summary>
    public class DictionaryRROTreeIdentifier : BaseDictionaryIdentifier
    {
        /// <summary>The code of the entity the list shows.</summary>
        public string EntityID { get; set; }
    }
}
