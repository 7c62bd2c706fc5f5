using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The list of the documents waiting to be signed: a report list (its reports loaded as the report list loads them).
    /// </summary>
    public class DocumentsForSignModel : ReportTaskListModel
    {
        public DocumentsForSignModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
