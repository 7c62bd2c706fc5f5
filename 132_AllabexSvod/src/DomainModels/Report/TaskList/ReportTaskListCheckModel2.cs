using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The report list of the checking of reports, as the older presenter uses it: a report list.
    /// </summary>
    public class ReportTaskListCheckModel2 : ReportTaskListModel
    {
        public ReportTaskListCheckModel2(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
