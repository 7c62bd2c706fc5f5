using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the records exchanged with 1C (the entity it is opened with): the records of the base dictionary list.
    /// </summary>
    public class Dictionary1CModel : BaseDictionaryModel
    {
        public Dictionary1CModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
