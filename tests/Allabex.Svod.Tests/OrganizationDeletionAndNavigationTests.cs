/*
 * Drives the organisations dictionary, the unified-dictionary opener and the report menu commands
 * through their presenters, with views replaced by RecordingView proxies that log calls and can
 * raise events. The message box and the list of opened screens come from the SvodScreens base as
 * m_box and m_opened. The menu tests clear both once the navigation is open, so each assertion
 * sees only what the step under test caused. Each test sets the synchronization context to null
 * before anything opens, so nothing the presenters post waits for a user-interface thread.
 */
using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Report;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.Views.ViewStates.Selection;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>Jobs of 031's screens: the deletion of organisations reports use (asked, then forced), the opening of a dictionary of the register of expense obligations from the context menu, the navigations the menu opens
    /// (the report tree, the statistics, the head's view) found by the screens they open.</summary>
    [Collection("ChooseBox")]
    public class OrganizationDeletionAndNavigationTests(SvodDatabase db) : SvodScreens(db, keepsOpened: true)
    {
        [Fact]
        public async Task Organizations_DeletingOneReportsUseIsAskedAndThenForced()
        {
            await LoadAsync("base_dictionary.sql", "org_rubp.sql", "report_task_list.sql", "organizations_delete.sql");
            // Only Школа 1 (1201) is used by a saved form. Both organisations are mirrored as
            // DICTIONARY_UCHR rows keyed by the same links as dbo.organization.
            await m_db.ExecuteAsync(@"delete from dbo.saved_form; delete from dbo.organization;
                insert into dbo.organization (link_organization, code, name) values (1201, '001', 'Школа 1'), (1203, '003', 'Гимназия');
                insert into dbo.saved_form (link_saved_form, link_task, link_form, link_organization, link_budget, ""year"") values (12011, 1, 31, 1201, 5, 2026);
                delete from dbo.base_dictionary_row where entity_id = 'DICTIONARY_UCHR';
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (1201, 'DICTIONARY_UCHR', '001', 'Школа 1'), (1203, 'DICTIONARY_UCHR', '003', 'Гимназия')");
            SynchronizationContext.SetSynchronizationContext(null);
            SvodApplication.CurrentUser = new SvodCurrentUser { IsAdministrator = true };
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<OrganizationsDictionaryModel>(() => new OrganizationsDictionaryModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "DICTIONARY_UCHR", identifier);
            var presenter = DomainProvider.ResolvePresenter<OrganizationsDictionaryPresenter>(m_db.DataSource, "DICTIONARY_UCHR", identifier);
            model.Build(null);
            presenter.Open(RecordingView.Create<IOrganizationsDictionaryView>(out _), model, null);

            // The rows are copied to a list before deleting, so the loop does not depend on how
            // Delete affects the collection it is enumerating.
            foreach (DataRow row in model.Data.Rows.Cast<DataRow>().ToList())
                row.Delete();
            // Saving meets organisation 1201, which saved form 12011 still points at, and asks
            // before going on.
            presenter.BeginSave();

            // One question is shown for the two deletions, and with the box's answer left unset
            // both organisations are deleted, the one used in reports included.
            Assert.Equal(new[] { ("Внимание", "Вы собираетесь удалить данные, использующиеся в отчетах. Продолжить?") }, m_box.Shown);
            Assert.Empty(await m_db.QueryAsync("select code from dbo.organization"));
        }

        [Fact]
        public async Task Organizations_DeletingOneReportsUseAnsweredNoLeavesItUndeletedOnTheScreen()
        {
            await LoadAsync("base_dictionary.sql", "org_rubp.sql", "report_task_list.sql", "organizations_delete.sql");
            await m_db.ExecuteAsync(@"delete from dbo.saved_form; delete from dbo.organization;
                insert into dbo.organization (link_organization, code, name) values (1201, '001', 'Школа 1');
                insert into dbo.saved_form (link_saved_form, link_task, link_form, link_organization, link_budget, ""year"") values (12011, 1, 31, 1201, 5, 2026);
                delete from dbo.base_dictionary_row where entity_id = 'DICTIONARY_UCHR';
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (1201, 'DICTIONARY_UCHR', '001', 'Школа 1')");
            SynchronizationContext.SetSynchronizationContext(null);
            SvodApplication.CurrentUser = new SvodCurrentUser { IsAdministrator = true };
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<OrganizationsDictionaryModel>(() => new OrganizationsDictionaryModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "DICTIONARY_UCHR", identifier);
            var presenter = DomainProvider.ResolvePresenter<OrganizationsDictionaryPresenter>(m_db.DataSource, "DICTIONARY_UCHR", identifier);
            model.Build(null);
            presenter.Open(RecordingView.Create<IOrganizationsDictionaryView>(out _), model, null);
            // The answer given here makes the save stop at the question.
            m_box.Answer = 2;

            model.Data.Rows[0].Delete();
            presenter.BeginSave();

            Assert.Single(m_box.Shown);
            // The deleted row goes back to Unchanged on the screen, and '001' stays in the table.
            Assert.Equal(DataRowState.Unchanged, model.Data.Rows[0].RowState);
            Assert.Equal(new[] { "001" }, await m_db.QueryAsync("select code from dbo.organization"));
        }

        [Fact]
        public async Task OpenUnidict_OpensTheDictionaryOfTheRegisterOfTheCodeInATab()
        {
            await LoadAsync("unidict.sql", "rro_unidict.sql");
            // RRO_NPA is flagged is_rro = 1 and RRO_KBK is_rro = 0.
            await m_db.ExecuteAsync(@"delete from dbo.unidict where link_diction in (4961, 4962);
                insert into dbo.unidict (link_diction, code, name, is_rro) values (4961, 'RRO_NPA', 'НПА', 1), (4962, 'RRO_KBK', 'КБК', 0)");
            SynchronizationContext.SetSynchronizationContext(null);

            NavigatorTasks.OpenUnidict(m_db.DataSource, null, "RRO_NPA", null);
            NavigatorTasks.OpenUnidict(m_db.DataSource, null, "RRO_KBK", null);

            // Two calls open one tab: the opened presenter's identifier carries link 4961, the
            // RRO_NPA row, so the RRO_KBK call opened nothing.
            var presenter = Assert.Single(m_opened);
            Assert.Equal(4961, ((UniDictItemIdentifier)presenter.Identifier).Link);
        }

        /// <summary>The navigation a menu command opened, opened by the host on its model, the screens other tests left open forgotten.</summary>
        RecordingView OpenMenuNavigation(out ReportNavigationPresenter navigation)
        {
            navigation = Assert.IsType<ReportNavigationPresenter>(Assert.Single(m_opened));
            // The host only created the presenter, so the test builds a navigation model on its
            // identifier and opens it on a recording view; calls then logs what the navigation
            // does to its view.
            var model = new ReportNavigationModel { DataSource = m_db.DataSource };
            model.ModifyOutcomeIdentifier(navigation.Identifier);
            navigation.Open(RecordingView.Create<IReportNavigationView>(out var calls), model, null);
            // the first build on opening ends at the end of the profile's period, which no part shows (as in TableDesignerAndNavigationTests)
            m_box.Shown.Clear();
            // Clearing here leaves m_opened holding only what the next step opens, which the
            // callers check with Assert.Single.
            m_opened.Clear();
            return calls;
        }

        async Task MenuAsync(Action command)
        {
            // These scripts seed the dictionaries, users, budgets, navigation, task list and forms
            // that the menu screens read.
            await LoadAsync("base_dictionary.sql", "dictionary_columns.sql", "user_admin.sql", "org_rubp.sql", "budget_tree.sql", "report_navigation.sql", "report_task_list.sql", "report_forms.sql", "form_groups.sql");
            Allabex.Core.ApplicationContext.Current = new ClientContext();
            SynchronizationContext.SetSynchronizationContext(null);
            // Navigation, task-list and statistics models registered in ModelSeeker are removed
            // before the command runs, so it cannot pick up one another test left behind.
            foreach (var key in ModelSeeker.FindModelKeys<ReportNavigationModel>().Concat(ModelSeeker.FindModelKeys<ReportTaskListModel>()).Concat(ModelSeeker.FindModelKeys<ReportStatisticsModel>()))
                ModelSeeker.Remove(key);
            command();
        }

        /// <summary>
        /// Event data for choosing one period in the report filter, raised as OpenTaskList as if
        /// the user had chosen it.
        /// </summary>
        static OpenTaskListEventArgs PeriodChosen() => new() { ViewState = new ReportFilterViewState { Periods = new List<Period> { new Period(2, 1, 2026) } } };

        [Fact]
        public async Task OpenReportTree_ThePeriodChosenOpensTheListOfTheReportsWhichFindsItsNavigationAsACellsLinkDoes()
        {
            await MenuAsync(() => NavigatorTasks.OpenReportTree(m_db.DataSource, null));
            var calls = OpenMenuNavigation(out var navigation);

            // Choosing the period opens the task list as a new screen, without any message.
            calls.Raise("OpenTaskList", PeriodChosen());

            Assert.Empty(m_box.Shown);
            var list = Assert.IsType<ReportTaskListPresenter>(Assert.Single(m_opened));
            list.SimpleModel.Build(null);
            list.Open(RecordingView.Create<IReportTaskListView>(out _), list.SimpleModel, list.OpenViewState);
            // The list is bound to the same navigation the menu opened, not to a new one.
            Assert.Same(navigation, list.NavigationPresenter);
            // a cell's link to an organisation activates it in the report tree's budget hierarchy
            Allabex.Svod.DomainPresenters.Tasks.Tasks.ActivateReportNavigationNodeByLink(m_db.DataSource, "r_budget_hierarchy;42");
            // Worked link: the 42 after ';' in "r_budget_hierarchy;42" reaches the navigation's
            // view as a single ActivateNodeWithLink call with 42.
            Assert.Equal(42, Assert.Single(calls.Calls, c => c.Name == "ActivateNodeWithLink").Args[0]);
            list.Close();
            navigation.Close();
        }

        [Fact]
        public async Task ReportStatistics_TheStatisticsOpenedAnimateTheMenusNavigationAndCloseItWithThem()
        {
            await MenuAsync(() => NavigatorTasks.OpenReportStatistics(m_db.DataSource, "REPORT_SBOR_STAT"));
            var calls = OpenMenuNavigation(out _);
            calls.Raise("OpenTaskList", PeriodChosen());
            var statistics = Assert.IsType<ReportStatisticsPresenter>(Assert.Single(m_opened));
            var model = new ReportStatisticsModel(new LoadDataProxy()) { DataSource = m_db.DataSource };
            model.ModifyOutcomeIdentifier(statistics.Identifier);

            statistics.Open(RecordingView.Create<ReportScreensTests.IStatisticsTestView>(out _), model, null);
            statistics.Close();

            // Opening the statistics animates the navigation exactly once with (false, true), and
            // closing them also closes the navigation's view.
            Assert.Equal(new object[] { false, true }, Assert.Single(calls.Calls, c => c.Name == "Animate").Args);
            Assert.Contains(calls.Calls, c => c.Name == "CloseView");
        }

        [Fact]
        public async Task OpenBossView_TheNavigationListsTheSelectionsInPlaceOfTheForms()
        {
            await MenuAsync(() => NavigatorTasks.OpenBossView(m_db.DataSource, "BOSS", null));
            // The selections are inserted after the menu command ran but before the navigation
            // opens and builds, so the build reads them.
            await m_db.ExecuteAsync(@"delete from dbo.base_dictionary_row where entity_id = 'SVOD_LIST_SELECTION';
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (3101, 'SVOD_LIST_SELECTION', '01', 'Исполнение бюджета'), (3102, 'SVOD_LIST_SELECTION', '02', 'Долг')");
            var calls = OpenMenuNavigation(out _);

            // LoadFormsTree asks the build for the tree of forms, which in this view holds the
            // selections.
            calls.Raise("BuildView", new InitializeReportNavigationEventArgs { LoadFormsTree = true });

            Assert.Empty(m_box.Shown);
            // AfterBuildView's fourth argument is that tree; its direct children are the two
            // selections, 3101 then 3102.
            var selections = (ITree<INavigationItem>)Assert.Single(calls.Calls, c => c.Name == "AfterBuildView").Args[3];
            Assert.Equal(new[] { "3101|Исполнение бюджета", "3102|Долг" }, selections.DirectChildren.Values.Select(i => i.ObjectLink + "|" + i.Name));
        }
    }
}
