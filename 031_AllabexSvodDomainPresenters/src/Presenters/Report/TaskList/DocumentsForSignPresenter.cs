using System.Threading.Tasks;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.Views.UI.Report.TaskList;
using System.Threading;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    public class DocumentsForSignPresenter : ReportTaskListPresenter<IDocumentsForSignView, DocumentsForSignModel>
    {
        public DocumentsForSignPresenter(TaskList.ReportTaskListPresenterDeps<IDocumentsForSignView, DocumentsForSignModel> deps)
            : base(deps)
        {
        }

        public override Task<ReportNavigationPresenter> GetNavigationPresenterAsync(CancellationToken cancellationToken)
        {
            // Completes synchronously with null, so callers must treat a missing navigation
            // presenter as the normal case for this list rather than as a failure.
            return Task.FromResult((ReportNavigationPresenter)null);
        }

        public override Task<IReportNavigationView> GetNavigationViewAsync(CancellationToken cancellationToken)
        {
            // Returns null for the view as well, keeping it consistent with the absent presenter.
            return Task.FromResult((IReportNavigationView)null);
        }
    }
}
