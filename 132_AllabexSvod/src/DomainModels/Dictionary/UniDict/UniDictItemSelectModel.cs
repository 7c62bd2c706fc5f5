using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.UniDict
{
    /// <summary>
    /// The list of the rows of a universal dictionary to pick from (the entity it is opened with): the records of the base dictionary list.
    /// </summary>
    public class UniDictItemSelectModel : BaseDictionaryModel
    {
        public UniDictItemSelectModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
