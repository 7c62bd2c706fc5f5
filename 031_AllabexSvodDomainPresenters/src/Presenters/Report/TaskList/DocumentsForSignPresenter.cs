using System.Threading.Tasks;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.Views.UI.Report.TaskList;
using System.Threading;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    public class DocumentsForSignPresenter : ReportTaskListPresenterTemplate<IDocumentsForSignView, DocumentsForSignModel>
    {
        public override ReportNavigationPresenter NavigationPresenter
        {
            // Null, so callers must treat a missing navigation presenter as the normal case for
            // this list rather than as a failure.
            get { return null; }
        }

        public override IReportNavigationView NavigationView
        {
            // Null for the view as well, keeping it consistent with the absent presenter.
            get { return null; }
        }
    }
}
