using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the forms sent to the electronic archive (entity SVOD_EOD_MSKEARC_FORM): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("SVOD_EOD_MSKEARC_FORM")]
    public class DictionaryEODMskEarcModel : BaseDictionaryModel
    {
        public DictionaryEODMskEarcModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
