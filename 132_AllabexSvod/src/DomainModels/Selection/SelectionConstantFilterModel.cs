using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Selection
{
    /// <summary>
    /// The list of the constant filters of a selection: the records of the base dictionary list of the entity it is opened for.
    /// </summary>
    public class SelectionConstantFilterModel : BaseDictionaryModel
    {
        public SelectionConstantFilterModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
