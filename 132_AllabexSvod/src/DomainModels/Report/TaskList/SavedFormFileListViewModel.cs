using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The view of the list of the files attached to reports: the records of its entity.
    /// </summary>
    public class SavedFormFileListViewModel : BaseDictionaryModel
    {
        public SavedFormFileListViewModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
