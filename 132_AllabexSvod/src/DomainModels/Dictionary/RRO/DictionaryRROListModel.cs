using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.RRO
{
    /// <summary>
    /// The list of the regulatory acts of a register of expenditure obligations (the entity it is opened with): the records of the base dictionary list.
    /// </summary>
    public class DictionaryRROListModel : BaseDictionaryModel
    {
        public DictionaryRROListModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
