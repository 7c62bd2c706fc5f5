using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.CalculateOptions
{
    /// <summary>
    /// The model of the address book of the calculation options: the records of its entity.
    /// </summary>
    public class CalculateAddrBookModel : BaseDictionaryModel
    {
        public CalculateAddrBookModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
