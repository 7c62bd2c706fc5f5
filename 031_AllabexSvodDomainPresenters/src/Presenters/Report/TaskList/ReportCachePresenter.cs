using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.Views.UI.Report.TaskList;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    /// <inheritdoc />
    public class ReportCachePresenter : ReportTaskListPresenterTemplate<IReportCacheView, ReportCacheModel>
    {
    }
}
