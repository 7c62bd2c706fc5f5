using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.SystemJournal
{
    /// <summary>
    /// The system journal screen (the entity it is opened with): the records of the base dictionary list,
    /// a page at a time as the screen asks for it.
    /// </summary>
    public class SystemJournalModel : BaseDictionaryModel
    {
        public SystemJournalModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
