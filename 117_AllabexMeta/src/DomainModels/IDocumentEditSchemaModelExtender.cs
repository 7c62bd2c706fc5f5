namespace Allabex.Meta.DomainModels
{
    /// <summary>
    /// Extends the schema model of a document's edit form; each host registers its own.
    /// </summary>
    public interface IDocumentEditSchemaModelExtender
    {
    }
}
