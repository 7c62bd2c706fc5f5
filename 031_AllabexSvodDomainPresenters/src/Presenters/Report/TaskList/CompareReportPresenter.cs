/*
 * Opens a compare window built from two child presenters. One is a navigation presenter in COMPARE
 * mode, and the other is a task-list presenter using the model's extended identifier; each is
 * hosted in its own view container. The navigation presenter is given the task list before it
 * starts opening, and closing the task list closes the whole window.
 */
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Events;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Views.UI.Report.TaskList;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    [KnownViewContext(Core.Views.Abstract.Frame.FrameType.Window_Frame)]
    public class CompareReportPresenter : Svod.DomainPresenters.Presenters.BaseSvodSimplePresenter<ICompareReportView, CompareReportModel>
    {
        public ReportNavigationPresenter NavigationPresenter { get; set; }

        public ReportTaskListPresenter TaskListPresenter { get; set; }

        public override void OnOpened(IViewState viewState)
        {
            // The child presenters are created only after the base open, once the view's
            // containers are in place.
            base.OnOpened(viewState);

            var navigationIdentifier = new ReportNavigationIdentifier
            {
                Mode = ReportNavigationMode.COMPARE
            };

            // Resolved under the relation key REPORT_NAVIGATION and hosted in the view's
            // navigation container.
            NavigationPresenter = DomainProvider.ResolvePresenter<ReportNavigationPresenter>(
                DataSource,
                "REPORT_NAVIGATION",
                navigationIdentifier,
                new HostContainerContext(View.NavigationContainer));


            TaskListPresenter = DomainProvider.ResolvePresenter<ReportTaskListPresenter>(
                DataSource,
                "TASK_LIST",
                SimpleModel.IdentifierExt,
                new HostContainerContext(View.TaskListContainer));


            // Linked before BeginOpen so that the navigation presenter already holds the task list
            // when it starts opening.
            NavigationPresenter.CompareTaskListPresenter = TaskListPresenter;
            TaskListPresenter.Closing += TaskListPresenter_Closing;

            NavigationPresenter.BeginOpen();
        }

        private void TaskListPresenter_Closing(object sender, OutcomeClosingEventArgs e)
        {
            // Detaches itself first so the handler runs at most once per subscription, then closes
            // this window.
            TaskListPresenter.Closing -= TaskListPresenter_Closing;
            View.CloseView();
        }
    }
}
