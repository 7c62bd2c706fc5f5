using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Planner
{
    /// <summary>
    /// The model of the choice of the attributes of the reports not yet created: the row of the
    /// attributes being edited (the records of its entity).
    /// </summary>
    public class NotCreatedReportsAttributesSelectModel : BaseDictionaryModel
    {
        public NotCreatedReportsAttributesSelectModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
