/*
 * Drives screens through their presenters against the test database. Each test loads SQL fixtures,
 * resolves a presenter and opens it on a RecordingView and a model. It then raises view events by
 * name and checks three things: the calls the presenter made back on the view, the presenters it
 * opened (m_opened) and the messages it showed (m_box). The two menu tests share
 * OpenMenuNavigation and PeriodChosen to reach a navigation screen and pick a period. The compare
 * test reaches the navigation embedded in a compare screen the same way, by hand.
 */
using System.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.ReportStruct;
using Allabex.Svod.DomainObjects.ModelIdentifiers.ReportStruct;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Core.DomainModels.Storage;
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Report;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>Jobs of 031's screens: the pick of a column of a universal dictionary in the table designer (a picker of the older kind), the statistics of the reports' collection and the electronic archive the menu opens, the compare screen's navigation.</summary>
    [Collection("ChooseBox")]
    public class TableDesignerAndNavigationTests(SvodDatabase db) : SvodScreens(db, keepsOpened: true)
    {
        [Fact]
        public async Task TableDesigner_ThePickOfAGroupColumnListsTheColumnsOfTheDictionary()
        {
            await LoadAsync("base_dictionary.sql", "unidict.sql");
            // Dictionary 4951 gets NAME with ord 2 and CODE with ord 1, inserted in that order, so
            // the expected CODE, NAME at the end holds only if the columns come back sorted by
            // ord. The delete clears a dictionary 4951 row before the insert.
            await m_db.ExecuteAsync(@"delete from dbo.unidict where link_diction = 4951; insert into dbo.unidict (link_diction, code, name) values (4951, 'ZZ_OKEI', 'ОКЕИ');
                insert into dbo.unidict_col (link_diction, code, name, ord) values (4951, 'NAME', 'Наименование', 2), (4951, 'CODE', 'Код', 1)");
            // With no synchronization context, continuations of awaited work are not posted back
            // to a captured context.
            SynchronizationContext.SetSynchronizationContext(null);
            // The designer is resolved for table 3101 of form 31, but it is opened with a model on
            // an empty identifier and the data source only.
            var designer = DomainProvider.ResolvePresenter<ReportTableStructPresenter>(m_db.DataSource, new ReportTableStructIdentifier { FormLink = 31, TableLink = 3101 });
            designer.Open(RecordingView.Create<IReportTableStructView>(out _), new ReportTableStructModel(new ReportTableStructIdentifier()) { DataSource = m_db.DataSource }, null);

            // The column-select view is registered before the pick below, so the picker the
            // presenter opens uses it and its calls land in calls.
            Core.Views.ViewProvider.RegisterView(RecordingView.Create<IUniDictColumnSelectView>(out var calls));

            // Picking GROUP_COLUMN opens the picker; the view event below stands for the picker
            // asking for the columns of dictionary 4951.
            designer.OnValuesSelecting(new SelectingViewEventArgs("GROUP_COLUMN", null));
            var info = new UniDictColumnSelectInfo();
            // The presenter is expected to fill info.Columns keyed by the dictionary link and to
            // answer with AfterLoadDictionaryColumns carrying that link as its first argument.
            calls.Raise("LoadDictionaryColumns", new LoadDictionaryColumnsEventArgs { OutcomeInfo = info, DictionLink = 4951 });

            // No message was shown, so no error path was taken while loading.
            Assert.Empty(m_box.Shown);
            Assert.Equal(4951, Assert.Single(calls.Calls, c => c.Name == "AfterLoadDictionaryColumns").Args[0]);
            Assert.Equal(new[] { "CODE", "NAME" }, info.Columns[4951].Rows.Cast<DataRow>().Select(r => (string)r["code"]));
        }

        [Fact]
        public async Task ReportStatistics_TheMenusNavigationOpensTheStatisticsOfThePeriodChosen()
        {
            await LoadAsync("base_dictionary.sql", "org_rubp.sql", "org_egrul.sql", "user_admin.sql", "budget_tree.sql", "report_navigation.sql", "report_forms.sql", "form_groups.sql");
            Allabex.Core.ApplicationContext.Current = new ClientContext();
            SynchronizationContext.SetSynchronizationContext(null);
            // Cached statistics models are removed so the screen opened next does not pick up one
            // left by an earlier test of this class.
            foreach (var key in ModelSeeker.FindModelKeys<ReportStatisticsModel>())
                ModelSeeker.Remove(key);
            // The statistics task is expected to open the menu's navigation screen first, as the
            // single presenter OpenMenuNavigation checks for.
            NavigatorTasks.OpenReportStatistics(m_db.DataSource, "REPORT_SBOR_STAT");
            var calls = OpenMenuNavigation();

            // Picking period 1 of type 2 in 2026 must open exactly one statistics presenter in
            // Statistics mode.
            calls.Raise("OpenTaskList", PeriodChosen(1));

            Assert.Empty(m_box.Shown);
            var statistics = Assert.IsType<ReportStatisticsPresenter>(Assert.Single(m_opened));
            Assert.Equal(ReportNavigationMode.Statistics, ((ReportStatisticsIdentifier)statistics.Identifier).NavigationMode);
        }

        /// <summary>The navigation the menu opens, opened by the host on its model, the screens the other tests left open forgotten.</summary>
        RecordingView OpenMenuNavigation()
        {
            // Exactly one presenter, the navigation, must have been opened by the task that ran
            // before.
            var navigation = Assert.IsType<ReportNavigationPresenter>(Assert.Single(m_opened));
            var model = new ReportNavigationModel { DataSource = m_db.DataSource };
            // The model takes the identifier the navigation was resolved with before the view is
            // opened on it.
            model.ModifyOutcomeIdentifier(navigation.Identifier);
            navigation.Open(RecordingView.Create<IReportNavigationView>(out var calls), model, null);
            // the first build on opening ends at the end of the profile's period, which no part shows (as in ReportFoldersTests)
            m_box.Shown.Clear();
            // m_opened is emptied so the caller's Assert.Single sees only what the period pick
            // opens.
            m_opened.Clear();
            return calls;
        }

        /// <summary>
        /// Builds a filter state holding one period of type 2 with the given number in 2026;
        /// PeriodChosen(1) reads back as 2|1|2026.
        /// </summary>
        static OpenTaskListEventArgs PeriodChosen(int periodNumber) => new() { ViewState = new ReportFilterViewState { Periods = new List<Period> { new Period(2, periodNumber, 2026) } } };

        [Fact]
        public async Task EArchive_TheMenusNavigationOpensTheArchiveOfThePeriodChosen()
        {
            await LoadAsync("base_dictionary.sql", "org_rubp.sql", "org_egrul.sql", "user_admin.sql", "budget_tree.sql", "report_navigation.sql", "report_forms.sql", "form_groups.sql");
            Allabex.Core.ApplicationContext.Current = new ClientContext();
            SynchronizationContext.SetSynchronizationContext(null);
            // As in the statistics test, cached archive models are dropped so the archive screen
            // is built anew.
            foreach (var key in ModelSeeker.FindModelKeys<SvodEArcModel>())
                ModelSeeker.Remove(key);
            // The archive task is expected to open the menu's navigation, which OpenMenuNavigation
            // takes over.
            NavigatorTasks.OpenSvodEarc(m_db.DataSource);
            var calls = OpenMenuNavigation();

            calls.Raise("OpenTaskList", PeriodChosen(1));

            Assert.Empty(m_box.Shown);
            var archive = Assert.IsType<SvodEArcPresenter>(Assert.Single(m_opened));
            var identifier = (ReportTaskListIdentifier)archive.Identifier;
            Assert.Equal(ReportNavigationMode.EArc, identifier.NavigationMode);
            // The period picked passes through to the archive's identifier unchanged: type 2,
            // number 1, year 2026.
            Assert.Equal("2|1|2026", string.Join(",", identifier.Periods.Select(p => $"{p.Type}|{p.Number}|{p.Year}")));
        }

        [Fact]
        public async Task CompareReport_ThePeriodChosenInItsNavigationOpensTheListCompared()
        {
            await LoadAsync("base_dictionary.sql", "report_task_list.sql");
            Allabex.Core.ApplicationContext.Current = new ClientContext();
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new ReportTaskListIdentifier { Periods = new List<Period> { new Period(2, 1, 2026) } };
            // The task list model is built for quarter 1 of 2026 before the list presenter is
            // opened on it.
            var model = new ModelProvider<ReportTaskListModel>(() => new ReportTaskListModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            model.Build(null);
            var list = DomainProvider.ResolvePresenter<ReportTaskListPresenter>(m_db.DataSource, identifier);
            list.Open(RecordingView.Create<IReportTaskListView>(out _), model, null);
            // Selecting COMPARE_REPORT on the list must open a single compare presenter.
            list.OnValuesSelecting(new SelectingViewEventArgs("COMPARE_REPORT", null));
            var compare = Assert.IsType<CompareReportPresenter>(Assert.Single(m_opened));
            // The compare screen is opened on the model and view state it carries itself.
            compare.Open(RecordingView.Create<ICompareReportView>(out _), compare.SimpleModel, compare.OpenViewState);
            m_opened.Clear();
            var navigationModel = new ReportNavigationModel { DataSource = m_db.DataSource };
            // The compare screen's own navigation is opened the same way OpenMenuNavigation opens
            // the menu's: a model on the presenter's identifier, then a RecordingView.
            navigationModel.ModifyOutcomeIdentifier(compare.NavigationPresenter.Identifier);
            compare.NavigationPresenter.Open(RecordingView.Create<IReportNavigationView>(out var calls), navigationModel, null);
            m_box.Shown.Clear();

            // Picking period 2 in the embedded navigation drives the compare screen's list.
            calls.Raise("OpenTaskList", PeriodChosen(2));

            // The reopened presenter must be the very list presenter the compare screen holds, and
            // no other presenter may be opened.
            Assert.Same(compare.TaskListPresenter, Assert.Single(m_opened));
            // The list's view state now holds period 2 of type 2 in 2026 instead of quarter 1.
            Assert.Equal("2|2|2026", string.Join(",", ((ReportFilterViewState)compare.TaskListPresenter.OpenViewState).Periods.Select(p => $"{p.Type}|{p.Number}|{p.Year}")));
            // The task list opened at the start of the test is closed at its end.
            list.Close();
        }
    }
}
