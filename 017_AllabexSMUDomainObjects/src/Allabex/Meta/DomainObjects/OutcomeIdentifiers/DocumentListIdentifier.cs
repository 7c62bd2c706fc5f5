namespace Allabex.Meta.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Identifier of a document list of the metadata layer, named by its object code. Kept in this
    /// part, not in Allabex.Meta: parts that import both Allabex.Core's and Allabex.Meta's identifier
    /// namespaces would find the name twice.
    /// </summary>
    public class DocumentListIdentifier : Allabex.Core.DomainObjects.OutcomeIdentifiers.DocumentListIdentifier
    {
        public DocumentListIdentifier()
        {
        }

        public DocumentListIdentifier(string objectCode) : base(objectCode)
        {
        }
    }
}
