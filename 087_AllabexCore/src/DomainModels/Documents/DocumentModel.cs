using Allabex.Core.DomainModels.Abstract;

namespace Allabex.Core.DomainModels.Documents
{
    /// <summary>
    /// A document of the model's data source: the context in which a condition on a document is
    /// checked (<see cref="Allabex.Core.DomainModels.Utils.LogicalAnalyzer"/>).
    /// </summary>
    public class DocumentModel : BaseModel
    {
        public DocumentModel(BaseModelDeps baseModelDeps) : base(baseModelDeps)
        {
        }
    }
}
