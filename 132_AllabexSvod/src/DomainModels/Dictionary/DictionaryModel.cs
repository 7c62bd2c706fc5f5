using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary
{
    /// <summary>
    /// The list of the records of a dictionary (the entity it is opened with): the records of the base dictionary list.
    /// </summary>
    public class DictionaryModel : BaseDictionaryModel
    {
        public DictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
