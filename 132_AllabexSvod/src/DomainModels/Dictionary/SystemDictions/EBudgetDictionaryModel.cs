using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the dictionaries loaded from the Electronic Budget (the entity it is opened with): the records of the base dictionary list.
    /// </summary>
    public class EBudgetDictionaryModel : BaseDictionaryModel
    {
        public EBudgetDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
