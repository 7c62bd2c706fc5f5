using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the columns of the system dictionaries (entity SYSTEM_DICTION_COLUMN): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("SYSTEM_DICTION_COLUMN")]
    public class SystemDictionsColumnsModel : BaseDictionaryModel
    {
        public SystemDictionsColumnsModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
