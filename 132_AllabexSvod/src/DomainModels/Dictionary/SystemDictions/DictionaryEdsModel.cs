using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the levels of the electronic signatures (entity DICTIONARY_EDS_LEVEL): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_EDS_LEVEL")]
    public class DictionaryEdsModel : BaseDictionaryModel
    {
        public DictionaryEdsModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
