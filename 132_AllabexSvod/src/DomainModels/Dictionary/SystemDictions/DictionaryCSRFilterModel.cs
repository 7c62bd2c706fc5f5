using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the filters of the expenditure codes (CSR) (the entity it is opened with): the records of the base dictionary list.
    /// </summary>
    public class DictionaryCSRFilterModel : BaseDictionaryModel
    {
        public DictionaryCSRFilterModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
