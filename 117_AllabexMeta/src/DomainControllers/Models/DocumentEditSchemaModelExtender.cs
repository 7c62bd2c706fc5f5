using Allabex.Meta.DomainModels;

namespace Allabex.Meta.DomainControllers.Models
{
    /// <summary>
    /// The platform's extender of document edit schema models, which leaves the schema as the
    /// server gives it.
    /// </summary>
    public class DocumentEditSchemaModelExtender : IDocumentEditSchemaModelExtender
    {
    }
}
