using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.SystemJournal
{
    /// <summary>
    /// The view of the system journal (the entity it is opened with): the records of the base dictionary list.
    /// </summary>
    public class SystemJournalViewModel : BaseDictionaryModel
    {
        public SystemJournalViewModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
