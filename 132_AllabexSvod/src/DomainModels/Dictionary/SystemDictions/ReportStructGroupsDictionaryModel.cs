using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the groups of the report forms (entity DICTIONARY_FORM_GROUP): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_FORM_GROUP")]
    public class ReportStructGroupsDictionaryModel : BaseDictionaryModel
    {
        public ReportStructGroupsDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
