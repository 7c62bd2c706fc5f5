namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the types of the regulatory acts of the forms 6 and 7 opened by its entity's code.
    /// </summary>
    public class DictionaryNPATypeForm_6_7_Identifier : BaseDictionaryIdentifier
    {
        /// <summary>The code of the entity the list shows.</summary>
        public string EntityID { get; set; }
    }
}
