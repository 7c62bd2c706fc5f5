using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.Views.UI.Report.TaskList;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    /// <inheritdoc />
    public class ReportCachePresenter : ReportTaskListPresenter<IReportCacheView, ReportCacheModel>
    {
        /// <inheritdoc />
        public ReportCachePresenter(TaskList.ReportTaskListPresenterDeps<IReportCacheView, ReportCacheModel> deps)
            : base(deps)
        {
        }
    }
}
