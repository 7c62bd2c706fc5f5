using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// The list of the data the garbage cleaner offers to remove (entity DATA_GARBAGE_CLEANER): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DATA_GARBAGE_CLEANER")]
    public class DataGarbageCleanerModel : BaseDictionaryModel
    {
        public DataGarbageCleanerModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
