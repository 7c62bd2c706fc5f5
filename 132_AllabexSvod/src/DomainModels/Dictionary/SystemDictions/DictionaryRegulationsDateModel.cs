using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the dates of the regulations of the forms (entity DICTIONARY_REGULATIONS_DATE): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_REGULATIONS_DATE")]
    public class DictionaryRegulationsDateModel : BaseDictionaryModel
    {
        public DictionaryRegulationsDateModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
