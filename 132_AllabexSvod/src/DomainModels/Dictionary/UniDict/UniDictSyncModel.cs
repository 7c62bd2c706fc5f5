using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.UniDict
{
    /// <summary>
    /// The list of the universal dictionaries to synchronise (the entity it is opened with): the records of the base dictionary list.
    /// </summary>
    public class UniDictSyncModel : BaseDictionaryModel
    {
        public UniDictSyncModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The index of the column of the synchronised data that holds the rows' names.</summary>
        public int СolNameIdx { get; set; }
    }
}
