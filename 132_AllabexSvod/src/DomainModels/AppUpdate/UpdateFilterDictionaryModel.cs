using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.AppUpdate
{
    /// <summary>
    /// The model of the filter of the updates (the objects an update is sent to): the records of its entity.
    /// </summary>
    public class UpdateFilterDictionaryModel : BaseDictionaryModel
    {
        public UpdateFilterDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
