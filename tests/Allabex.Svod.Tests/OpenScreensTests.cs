/*
 * Drives the report navigation, planner, schedule and budget hierarchy presenters against
 * recording views and a test database. Each test opens a presenter, raises a view event or calls a
 * command such as Save, then checks which screens were opened, that no message was shown, and what
 * reached the database or the view. The base class is created with keepsOpened, so the screens
 * opened during a test are collected in m_opened for the assertions. The tests share the ChooseBox
 * collection, so xUnit runs them one after another rather than in parallel with the others in it.
 */
using System.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Planner;
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.Schedule;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Planner;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Planner;
using Allabex.Svod.DomainPresenters.Presenters.Report;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Schedule;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Planner;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.UI.Schedule;
using Allabex.Svod.Views.ViewStates;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The screens the navigation and the editors find open or open themselves (031's ReportNavigationPresenter through
    /// DomainResolvingMixin, the planner and schedule editors reloading their list), the host's part (opening a presenter
    /// begun) kept by its extender.
    /// </summary>
    [Collection("ChooseBox")]
    public class OpenScreensTests : SvodScreens
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with a fresh
        /// ClientContext as the global application context.
        /// </summary>
        public OpenScreensTests(SvodDatabase db) : base(db, keepsOpened: true)
        {
            Allabex.Core.ApplicationContext.Current = new ClientContext();
        }

        /// <summary>The navigation of <paramref name="mode"/> as the menu opens it, the screens the other tests left open forgotten.</summary>
        ReportNavigationPresenter OpenNavigation(ReportNavigationMode mode, out RecordingView calls)
        {
            // Clearing the synchronization context lets continuations of the presenters' awaits
            // run without posting back to the test runner's context.
            SynchronizationContext.SetSynchronizationContext(null);
            // Without this, the navigation could find a task list or statistics model cached by an
            // earlier test and reuse it. It would then open no screen, and the single-screen
            // assertions would fail.
            foreach (var key in ModelSeeker.FindModelKeys<ReportTaskListModel>().Concat(ModelSeeker.FindModelKeys<ReportStatisticsModel>()))
                ModelSeeker.Remove(key);
            var navigation = ReportNavigationPresenter.GetInstance(m_db.DataSource, mode);
            var model = new ReportNavigationModel { DataSource = m_db.DataSource };
            // The model takes the navigation's identifier as its outcome identifier before Open,
            // so the presenter and its model are keyed alike.
            model.ModifyOutcomeIdentifier(navigation.Identifier);
            navigation.Open(RecordingView.Create<IReportNavigationView>(out calls), model, null);
            return navigation;
        }

        /// <summary>
        /// Builds the filter for one period as the navigation's event carries it. Period type 2 and
        /// year 2026 match the saved_form rows seeded in the first navigation test, so only
        /// periodNumber selects between them.
        /// </summary>
        static OpenTaskListEventArgs PeriodChosen(int periodNumber)
        {
            return new OpenTaskListEventArgs { ViewState = new ReportFilterViewState { Periods = new List<Period> { new Period(2, periodNumber, 2026) } } };
        }

        [Fact]
        public async Task Navigation_OpensTheReportListOfThePeriodWhenNoneIsOpen()
        {
            await LoadAsync("base_dictionary.sql", "report_task_list.sql");
            // Replaces all saved forms with two versions of the same form F0503117: 9011 for
            // period 1 and 9021 for period 2.
            await m_db.ExecuteAsync(@"delete from dbo.saved_form;
                insert into dbo.saved_form (link_saved_form, link_task, link_form, form_code, ""year"", period_type, period_number, is_active) values
                    (9011, 901, 31, 'F0503117', 2026, 2, 1, true), (9021, 902, 31, 'F0503117', 2026, 2, 2, true)");
            var navigation = OpenNavigation(ReportNavigationMode.Task, out var navigationCalls);

            // Choosing period 2 must make the navigation open the task list, since no list is open
            // yet.
            navigationCalls.Raise("OpenTaskList", PeriodChosen(2));

            // The task list must be the only screen opened, in a frame titled with the caption
            // checked next.
            var list = Assert.IsType<ReportTaskListPresenter>(Assert.Single(m_opened));
            Assert.Equal("Работа с отчетностью", ((FrameContext)list.ViewContext).FrameInfo.Text);
            // the host reads the list's model and opens its view on it
            list.SimpleModel.Build(null);
            // The list's own OpenViewState is passed so the view opens with the period the
            // navigation chose.
            list.Open(RecordingView.Create<IReportTaskListView>(out _), list.SimpleModel, list.OpenViewState);
            // Trace: PeriodChosen(2) filters on type 2, number 2, year 2026, which keeps version
            // 9021 and drops 9011 of period 1.
            Assert.Equal(new[] { 9021 }, list.SimpleModel.Versions.Rows.Cast<DataRow>().Select(r => (int)r["link_saved_form"]));
            // The navigation keeps the list it opened, so a later choice can reach the same
            // presenter.
            Assert.Same(list, navigation.TaskListPresenter);
            list.Close();
            navigation.Close();
        }

        [Fact]
        public void Navigation_OpensTheStatisticsOpenAgainRatherThanASecondScreen()
        {
            // This test seeds no data; it only checks which presenter is reused.
            var navigation = OpenNavigation(ReportNavigationMode.Statistics, out var navigationCalls);
            // The identifier carries the same year, period type and number that PeriodChosen(1)
            // produces, so the statistics screen opened here is the one the navigation should
            // find.
            var identifier = new ReportStatisticsIdentifier { NavigationMode = ReportNavigationMode.Statistics, Year = 2026, PeriodType = 2, PeriodNumber = 1 };
            var model = new ReportStatisticsModel(new LoadDataProxy()) { DataSource = m_db.DataSource };
            model.ModifyOutcomeIdentifier(identifier);
            // Resolving by data source and identifier registers this presenter, so the navigation
            // can look it up instead of creating another.
            var statistics = DomainProvider.ResolvePresenter<ReportStatisticsPresenter>(m_db.DataSource, identifier);
            statistics.Open(RecordingView.Create<ReportScreensTests.IStatisticsTestView>(out _), model, null);

            // With a statistics screen for period 1 already open, choosing period 1 must bring
            // that screen back rather than open a second one.
            navigationCalls.Raise("OpenTaskList", PeriodChosen(1));

            Assert.Same(statistics, navigation.ReportStatisticsPresenter);
            // m_opened holds only the statistics screen the test itself opened, so the event added
            // none.
            Assert.Same(statistics, Assert.Single(m_opened));
            statistics.Close();
            navigation.Close();
        }

        [Fact]
        public async Task PlannerTask_SavedOnItsEditorIsStoredAndTheOpenPlannerListShowsIt()
        {
            await LoadAsync("base_dictionary.sql", "planner.sql", "planner_edit.sql");
            // One schedule is left in dbo.timing so the list has a row before the save and the
            // sorted names below can be checked.
            await m_db.ExecuteAsync(@"delete from dbo.timing; insert into dbo.timing (link_timing, code, name) values (1301, 'Q1', 'Квартальная отчетность')");
            SynchronizationContext.SetSynchronizationContext(null);
            // the planner list as the navigator opens it (NavigatorTasks, code PLANNER)
            var listIdentifier = new BaseDictionaryIdentifier();
            // The list model is resolved through a ModelProvider and reloaded before the presenter
            // opens, so it holds the existing schedule when the save happens.
            var listModel = new ModelProvider<PlannerListModel>(() => new PlannerListModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, listIdentifier);
            await listModel.ReloadAsync(listIdentifier);
            var list = DomainProvider.ResolvePresenter<PlannerListPresenter>(m_db.DataSource, listIdentifier);
            list.Open(RecordingView.Create<IPlannerListView>(out var listCalls), listModel, null);
            try
            {
                // a new task, as the command Svod.CreateReportPlan opens it
                var model = new PlannerEditModel { DataSource = m_db.DataSource, OutcomeIdentifier = new PlannerEditIdentifier { ScheduleLink = SvodConstants.GetFakeLink() } };
                // Build runs before Open so the model's tables, including ScheduleDescription,
                // exist when the editor and the test use them.
                model.Build(null);
                var editor = DomainProvider.ResolvePresenter<PlannerEditPresenter>(m_db.DataSource, model.OutcomeIdentifier);
                editor.Open(RecordingView.Create<IPlannerEditView>(out _), model, null);
                model.ScheduleDescription.Rows.Add(model.OutcomeIdentifier.ScheduleLink, "Годовая отчетность");
                // Earlier calls are cleared, so the RefreshView found below can only come from the
                // save.
                listCalls.Calls.Clear();

                editor.Save(null);

                // No message must be shown, so the save neither failed nor asked anything.
                Assert.Empty(m_box.Shown);
                Assert.Equal(new[] { "Годовая отчетность", "Квартальная отчетность" }, await m_db.QueryAsync("select name from dbo.timing order by name"));
                // The open list's model must already contain the new name, showing the save
                // reloaded it, not only that the database changed.
                Assert.Contains("Годовая отчетность", listModel.Data.Rows.Cast<DataRow>().Select(r => (string)r["NAME"]));
                Assert.Contains(listCalls.Calls, c => c.Name == "RefreshView");
            }
            finally
            {
                list.Close();
            }
        }

        [Fact]
        public async Task Schedule_SavedOnItsEditorIsStored()
        {
            await LoadAsync("planner.sql");
            await m_db.ExecuteAsync("delete from dbo.timing");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new ScheduleEditIdentifier { ScheduleLink = SvodConstants.GetFakeLink() };
            // The description table is built by hand with the two columns the save reads, under
            // the table name TIMING.
            var description = new DataTable("TIMING");
            description.Columns.Add("link_timing", typeof(int));
            description.Columns.Add("name", typeof(string));
            var model = new ScheduleEditModel { DataSource = m_db.DataSource, Identifier = identifier, ScheduleDescription = description };
            var editor = DomainProvider.ResolvePresenter<ScheduleEditPresenter>(m_db.DataSource, identifier);
            editor.Open(RecordingView.Create<IScheduleEditView>(out _), model, null);
            // The row is added after Open, so the save must pick up changes made to the table the
            // editor holds.
            description.Rows.Add(identifier.ScheduleLink, "Календарь сдачи отчетности");

            editor.Save(null);

            Assert.Empty(m_box.Shown);
            Assert.Equal(new[] { "Календарь сдачи отчетности" }, await m_db.QueryAsync("select name from dbo.timing"));
            editor.Close();
        }

        [Fact]
        public async Task Schedule_TheTreeOfABudgetHierarchyWithoutVersionsIsHandedOverEmptyWithoutAnError()
        {
            await LoadAsync("org_rubp.sql", "user_admin.sql", "budget_tree.sql");
            // The budget tree data loads, but every hierarchy and its history are deleted, so the
            // chosen hierarchy has no versions.
            await m_db.ExecuteAsync("delete from dbo.budget_hierarchy; delete from dbo.budget_tree_history");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new ScheduleEditIdentifier { ScheduleLink = SvodConstants.GetFakeLink() };
            var model = new ScheduleEditModel { DataSource = m_db.DataSource, Identifier = identifier };
            var editor = DomainProvider.ResolvePresenter<ScheduleEditPresenter>(m_db.DataSource, identifier);
            editor.Open(RecordingView.Create<IScheduleEditView>(out var calls), model, null);

            // Default event arguments name no particular version.
            calls.Raise("LoadBudgetHierarchyVersion", new LoadBudgetHierarchyVersionEventArgs());

            Assert.Empty(m_box.Shown);
            // Exactly one AfterLoadBudgetTree call must reach the view. Its first argument is an
            // empty table and its second is null, and no error message is shown.
            var loaded = Assert.Single(calls.Calls, c => c.Name == "AfterLoadBudgetTree").Args;
            Assert.Empty(((DataTable)loaded[0]).Rows);
            Assert.Null(loaded[1]);
            editor.Close();
        }

        /// <summary>
        /// A screen the tree opens to pick from holds the model its class names, made with its dependencies as the container
        /// makes them (the organisation's model takes a factory of the EGRUL dictionary's).
        /// </summary>
        [Fact]
        public void BudgetHierarchy_ANewOrganisationOpensItsDialogOnTheOrganisationsModel()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            // The hierarchy model gets an outcome with an empty DataSet, which is enough for Open
            // and for the selecting handler.
            var model = new BudgetHierarchyModel2 { DataSource = m_db.DataSource, Outcome = new BudgetHierarchyOutcome { Data = new DataSet() } };
            var hierarchy = DomainProvider.ResolvePresenter<BudgetHierarchyPresenter2>(m_db.DataSource);
            hierarchy.Open(RecordingView.Create<IBudgetHierarchyView2>(out _), model, null);

            // Selecting values in the DICTIONARY_UCHR column must open the organisation screen.
            hierarchy.OnValuesSelecting(new SelectingViewEventArgs("DICTIONARY_UCHR", null));

            var organisation = Assert.IsType<OrganizationPresenter>(Assert.Single(m_opened));
            Assert.IsType<OrganizationModel>(organisation.SimpleModel);
            Assert.Same(m_db.DataSource, organisation.SimpleModel.DataSource);
            // The organisation screen opens as a single dialog form, not as a frame beside the
            // others.
            Assert.Equal(Allabex.Core.Views.Abstract.Frame.FrameType.DialogFormSingle, ((FrameContext)organisation.ViewContext).FrameType);
        }
    }
}
