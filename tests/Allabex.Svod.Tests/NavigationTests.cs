using System.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.ViewStates;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The main window's thread of the desktop host, which captures its context at start (SynchronizationContexts) and
    /// which the lists draw their loading on while they read their data: no host runs here, so the tests' own thread
    /// stands in for it, what is posted to it running at once.
    /// </summary>
    static class MainThreadStandIn
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Capture() => SynchronizationContexts.MainThreadSynchronizationContext = new InlineContext();

        sealed class InlineContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => d(state);
        }
    }

    /// <summary>
    /// The report navigation of 031 (Report/TaskList/ReportNavigationPresenter) and the report list it drives, both open,
    /// over 031's report_task_list.sql.
    /// </summary>
    [Collection("ChooseBox")]
    public class NavigationTests(SvodDatabase db) : SvodScreens(db)
    {
        /// <summary>
        /// The navigation of the reports as the menu opens it and the list of 2026 quarter 1 open, over the reports: task 901
        /// in two versions in quarter 1, task 902 in quarter 2.
        /// </summary>
        async Task<(ReportNavigationPresenter Navigation, RecordingView NavigationCalls, ReportTaskListPresenter List, RecordingView ListCalls)> OpenAsync()
        {
            await LoadAsync("base_dictionary.sql", "report_task_list.sql");
            await m_db.ExecuteAsync(@"delete from dbo.saved_form;
                insert into dbo.saved_form (link_saved_form, link_task, link_form, form_code, ""year"", period_type, period_number, is_active) values
                    (9011, 901, 31, 'F0503117', 2026, 2, 1, false), (9012, 901, 31, 'F0503117', 2026, 2, 1, true),
                    (9021, 902, 31, 'F0503117', 2026, 2, 2, true)");
            SynchronizationContext.SetSynchronizationContext(null);
            // the lists the other tests left open (and never closed) are forgotten: a program starts with none
            foreach (var key in ModelSeeker.FindModelKeys<ReportTaskListModel>())
                ModelSeeker.Remove(key);

            var navigation = ReportNavigationPresenter.GetInstance(m_db.DataSource, ReportNavigationMode.Task);
            var navigationModel = new ReportNavigationModel { DataSource = m_db.DataSource };
            navigationModel.ModifyOutcomeIdentifier(navigation.Identifier);
            navigation.Open(RecordingView.Create<IReportNavigationView>(out var navigationCalls), navigationModel, null);

            // the list of the entity TASK_LIST, as the navigation's list is made
            var identifier = new ReportTaskListIdentifier { NavigationMode = ReportNavigationMode.Task, Periods = new List<Period> { new Period(2, 1, 2026) } };
            var model = new ModelProvider<ReportTaskListModel>(() => new ReportTaskListModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "TASK_LIST", identifier);
            model.Build(null);
            var list = DomainProvider.ResolvePresenter<ReportTaskListPresenter>(m_db.DataSource, identifier);
            list.Open(RecordingView.Create<IReportTaskListView>(out var listCalls), model, null);
            return (navigation, navigationCalls, list, listCalls);
        }

        static OpenTaskListEventArgs PeriodChosen(int periodNumber)
        {
            return new OpenTaskListEventArgs { ViewState = new ReportFilterViewState { Periods = new List<Period> { new Period(2, periodNumber, 2026) } } };
        }

        static int[] Versions(ReportTaskListPresenter list) => list.SimpleModel.Versions.Rows.Cast<DataRow>().Select(r => (int)r["link_saved_form"]).ToArray();

        [Fact]
        public async Task PeriodChange_TheOpenListShowsTheReportsOfTheNewPeriod()
        {
            var (navigation, navigationCalls, list, listCalls) = await OpenAsync();
            Assert.Equal(new[] { 9011, 9012 }, Versions(list));

            navigationCalls.Raise("OpenTaskList", PeriodChosen(2));

            Assert.Same(list, navigation.TaskListPresenter);
            Assert.Equal(new[] { 9021 }, Versions(list));
            Assert.Equal(9021, Assert.Single(list.SimpleModel.Tasks.Rows.Cast<DataRow>())["link_saved_form"]);
            Assert.Contains(listCalls.Calls, c => c.Name == "RefreshView");
            list.Close();
            navigation.Close();
        }

        /// <summary>The list stays the navigation's under the period it took: a second change reloads it again.</summary>
        [Fact]
        public async Task PeriodChangedTwice_TheListFollowsEachPeriod()
        {
            var (navigation, navigationCalls, list, _) = await OpenAsync();

            navigationCalls.Raise("OpenTaskList", PeriodChosen(2));
            navigationCalls.Raise("OpenTaskList", PeriodChosen(1));

            Assert.Same(list, navigation.TaskListPresenter);
            Assert.Equal(new[] { 9011, 9012 }, Versions(list));
            list.Close();
            navigation.Close();
        }

        /// <summary>A list is the navigation's only while its screen is open.</summary>
        [Fact]
        public async Task ClosedList_IsNoLongerTheNavigations()
        {
            var (navigation, _, list, _) = await OpenAsync();
            Assert.Same(list, navigation.TaskListPresenter);

            list.Close();

            Assert.Null(navigation.TaskListPresenter);
            navigation.Close();
        }
    }
}
