using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The report list of the checking of reports: a report list (its reports loaded as the report list loads them).
    /// </summary>
    public class ReportTaskListCheckModel : ReportTaskListModel
    {
        public ReportTaskListCheckModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
