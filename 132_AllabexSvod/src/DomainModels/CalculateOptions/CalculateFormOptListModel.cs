using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.CalculateOptions
{
    /// <summary>
    /// The model of the list of the calculation options of forms: the records of its entity.
    /// </summary>
    public class CalculateFormOptListModel : BaseDictionaryModel
    {
        public CalculateFormOptListModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
