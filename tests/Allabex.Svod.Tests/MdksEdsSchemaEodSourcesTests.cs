/*
 * Exercises screens through their entry points, using the presenters that the SvodScreens base
 * collects in m_opened and the calls that RecordingView records. The MDKS test opens the rule list
 * from a form and reads its rules through a model built for the opened presenter's identifier. The
 * signature scheme test raises LoadItem on the scheme's view for two tabs and checks which
 * presenter opens in which container. The document exchange test builds the sources presenter with
 * UiDataRunner and invokes the view's background operation handler, which it takes out of
 * RecordingView by reflection. It then reads the dataset handed back through
 * AfterBackgroundOperationAsync. NavigationFilterTests opens the navigation and the task list,
 * raises OpenTaskList with a filter, and checks which saved forms remain.
 */
using System.Data;
using System.Reflection;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Structures.ReportStruct;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.EDS;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.EDS;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.EDS;
using Allabex.Core.DomainModels.Storage;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Core.Views.Events;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// Jobs of 031's screens: the MDKS list of a form, the signature scheme's tabs and the column settings of a
    /// source of the document exchange (a command of a list raised by its view).
    /// </summary>
    [Collection("ChooseBox")]
    public class MdksEdsSchemaEodSourcesTests(SvodDatabase db) : SvodScreens(db, keepsOpened: true)
    {
        [Fact]
        public async Task OpenMDKS_ListsTheRulesBetweenDocumentsOfTheForm()
        {
            // The rule tables are emptied first, so only the two rules below exist: 931 on
            // link_form 31 and 932 on link_form 32, both of the same entity.
            await LoadAsync("check_sums.sql");
            await m_db.ExecuteAsync(@"delete from dbo.check_sum_group_rule; delete from dbo.check_sum_rule; delete from dbo.check_sum_group;
                insert into dbo.check_sum_rule (link_rule, entity_id, link_form, code, name, rule) values
                    (931, 'CHECK_SUMS_BETWEEN_DOCUMENT', 31, 'm1', 'Сверка', 'a = b'), (932, 'CHECK_SUMS_BETWEEN_DOCUMENT', 32, 'm2', 'Итог', 'c = d')");
            SynchronizationContext.SetSynchronizationContext(null);
            // OpenMDKS takes no data source, so the current user is set over the test database
            // before the call.
            SvodApplication.CurrentUser = new SvodCurrentUser { OriginalDataSource = m_db.DataSource };

            // The form info carries 31, the link_form of rule 931 only.
            ReportStructTasks.OpenMDKS(new FormInfo(1, 31) { FormCode = "F0503117" });

            var rules = Assert.IsType<CheckSumsPresenter>(Assert.Single(m_opened));
            // The model is built by hand from the opened presenter's RelationID, used as the
            // entity, and its identifier, used as the outcome identifier. It therefore reads the
            // rules the presenter would show.
            var model = new CheckSumsModel { DataSource = m_db.DataSource, EntityID = new EntityIdentifier(rules.RelationID), OutcomeIdentifier = (CheckSumsIdentifier)rules.Identifier };
            // ReadRules fills the RULES table of the outcome's data set.
            model.ReadRules(null);
            // Only rule 931 is listed, so rule 932 on form 32 was filtered out by the form.
            Assert.Equal(new[] { "931|m1" }, model.Outcome.Data.Tables["RULES"].Rows.Cast<DataRow>().Select(r => r["LINK_RULE"] + "|" + r["CODE"]));
        }

        [Fact]
        public async Task EdsSchema_OpensTheBudgetTreeAndTheFormListInItsTabs()
        {
            await LoadAsync("eds_schema.sql");
            SynchronizationContext.SetSynchronizationContext(null);
            // The scheme is opened with link -1.
            var identifier = new EdsSchemaIdentifier { SchemaLink = -1 };
            // The scheme presenter is resolved in a main control frame.
            var presenter = DomainProvider.ResolvePresenter<EdsSchemaPresenter>(m_db.DataSource, identifier, new FrameContext(FrameType.MainControl));
            var model = new ModelProvider<EdsSchemaModel>(() => new EdsSchemaModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            // The recording view keeps the calls made to it and lets the test raise the view's
            // events through calls.
            presenter.Open(RecordingView.Create<IEdsSchemaView>(out var calls), model, null);
            // The list is cleared after the scheme opens, so the assertions below count only the
            // presenters the tabs open.
            m_opened.Clear();

            // Each tab gets its own recording host container, so the assertion at the end can tell
            // which presenter went into which tab.
            var tabs = new[] { RecordingView.Create<IHostContainer>(out _), RecordingView.Create<IHostContainer>(out _) };

            // Each LoadItem event names the tab's item and the container it must fill; the raising
            // order fixes the order of m_opened.
            calls.Raise("LoadItem", new LoadEdsSchemaItemEventArgs { ItemName = "BUDGET_TREE", Container = tabs[0] });
            calls.Raise("LoadItem", new LoadEdsSchemaItemEventArgs { ItemName = "FORM_LIST", Container = tabs[1] });

            // BUDGET_TREE opens the budget hierarchy and FORM_LIST opens the form groups
            // dictionary, in the order the events were raised.
            Assert.Collection(m_opened, p => Assert.IsType<BudgetHierarchyPresenter>(p), p => Assert.IsType<ReportStructGroupsDictionaryPresenter>(p));
            // Each presenter's HostContainerContext holds the container passed with its event, so
            // the first tab hosts the tree and the second the form list.
            Assert.Equal(tabs, m_opened.Select(p => ((HostContainerContext)p.ViewContext).HostContainer));
            // Neither tab's presenter is opened with a relation id.
            Assert.All(m_opened, p => Assert.Null(p.RelationID));
        }

        [Fact]
        public async Task EODSources_TheColumnSettingsOfASourceOpenWithTheTablesOfItsForm()
        {
            // Besides the dictionary scripts, these create the report forms and their tables that
            // the column settings read.
            await LoadAsync("base_dictionary.sql", "dictionary_columns.sql", "report_forms.sql", "report_svod_settings.sql", "form_tables_info.sql");
            // Both forms are deleted before being inserted again so that reruns avoid key clashes.
            // Form 3701 (code 0503117) gets tables T1 and T2; form 3702 gets a T1 of its own.
            await m_db.ExecuteAsync(@"delete from dbo.report_form_table where link_form in (3701, 3702); delete from dbo.report_form where link_form in (3701, 3702);
                insert into dbo.report_form (link_form, form_code, name) values (3701, '0503117', 'Отчет об исполнении'), (3702, '0503127', 'Отчет о бюджете');
                insert into dbo.report_form_table (link_table, link_form, code, name) values (37011, 3701, 'T1', 'Доходы'), (37012, 3701, 'T2', 'Расходы'), (37021, 3702, 'T1', 'Доходы')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            // The sources dictionary model is resolved for a plain dictionary identifier.
            var model = new ModelProvider<EODSourcesDictionaryModel>(() => new EODSourcesDictionaryModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            // This view is kept because the same instance is passed both to the presenter's deps
            // and to the handler below.
            var view = RecordingView.Create<IEODSourcesDictionaryView>(out var calls);
            // The runner creates the presenter through the factory and opens and builds it over
            // the test database with the given identifier.
            await new UiDataRunner<EODSourcesDictionaryPresenter>(() => new EODSourcesDictionaryPresenter(new BaseDictionaryPresenterDeps<IEODSourcesDictionaryView, EODSourcesDictionaryModel>(
                view, null, model, null, new LoadDataProxy(), null, null, null, null, null, null, RecordingView.Create<Allabex.Core.IAppEnvironment>(out _), null, null, null)))
                .OpenAndBuildAsync(m_db.DataSource, outcomeIdentifier: identifier);

            // the view's command on the source picked, as the list's view raises it
            var handlers = (Dictionary<string, object>)typeof(RecordingView).GetField("m_properties", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(calls);
            // The stored delegate is the handler that the presenter subscribed to the view's
            // BackgroundOperationAsync event. Invoking it with OPEN_COLUMNS_SETTINGS and form code
            // 0503117 reproduces the command the list's view would raise.
            await ((AsyncViewEventHandler<IBaseDictionaryView, ObjectGroupOperationEventArgs>)handlers["event BackgroundOperationAsync"])(view,
                new ObjectGroupOperationEventArgs { OperationCode = "OPEN_COLUMNS_SETTINGS", Additional = new() { ["FORM_CODE"] = "0503117" } }, CancellationToken.None);

            // No message box was shown, so the operation did not end in an error shown to the
            // user.
            Assert.Empty(m_box.Shown);
            // The presenter hands its result back by calling AfterBackgroundOperationAsync on the
            // view; the first argument carries the data set under DATASET.
            var shown = (ObjectGroupOperationEventArgs)Assert.Single(calls.Calls, c => c.Name == "AfterBackgroundOperationAsync").Args[0];
            var tables = ((DataSet)shown.Additional["DATASET"]).Tables[0];
            // Only the two tables of form 3701, whose code was sent, are returned; form 3702's T1
            // is not.
            Assert.Equal(new[] { "37011|T1|Доходы", "37012|T2|Расходы" }, tables.Rows.Cast<DataRow>().Select(r => r["link_table"] + "|" + r["code"] + "|" + r["name"]));
        }
    }

    /// <summary>The report navigation driving its open list (no host's extender: the list reloads itself).</summary>
    [Collection("ChooseBox")]
    public class NavigationFilterTests(SvodDatabase db) : SvodScreens(db)
    {
        /// <summary>
        /// The base is built without keepsOpened here, so the list and the navigation are opened
        /// and closed by the test itself.
        /// </summary>
        [Fact]
        public async Task Navigation_TheFormsAndOrganisationsPickedInTheFilterLimitTheOpenList()
        {
            await LoadAsync("base_dictionary.sql", "report_task_list.sql");
            // There are three saved forms: 9031 (F0503117, organisation 5, budget 1), 9041
            // (F0503127, organisation 5, budget 1) and 9042 (F0503127, organisation 6, no budget).
            // All three share one period.
            await m_db.ExecuteAsync(@"delete from dbo.saved_form;
                insert into dbo.saved_form (link_saved_form, link_task, link_form, form_code, link_organization, link_budget, ""year"", period_type, period_number) values
                    (9031, 903, 31, 'F0503117', 5, 1, 2026, 2, 1), (9041, 904, 32, 'F0503127', 5, 1, 2026, 2, 1), (9042, 905, 32, 'F0503127', 6, null, 2026, 2, 1)");
            SynchronizationContext.SetSynchronizationContext(null);
            // Every cached ReportTaskListModel is removed from ModelSeeker, so the provider below
            // builds a fresh model rather than one left by an earlier test.
            foreach (var key in ModelSeeker.FindModelKeys<ReportTaskListModel>())
                ModelSeeker.Remove(key);
            // The navigation is obtained through GetInstance for task mode, and its own identifier
            // is passed to its model before it opens.
            var navigation = ReportNavigationPresenter.GetInstance(m_db.DataSource, ReportNavigationMode.Task);
            var navigationModel = new ReportNavigationModel { DataSource = m_db.DataSource };
            navigationModel.ModifyOutcomeIdentifier(navigation.Identifier);
            navigation.Open(RecordingView.Create<IReportNavigationView>(out var navigationCalls), navigationModel, null);
            var identifier = new ReportTaskListIdentifier { NavigationMode = ReportNavigationMode.Task, Periods = new List<Period> { new Period(2, 1, 2026) } };
            // The list's model is keyed "TASK_LIST" with the same mode and period the filter uses,
            // and Build loads it before the list presenter opens over it.
            var model = new ModelProvider<ReportTaskListModel>(() => new ReportTaskListModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "TASK_LIST", identifier);
            model.Build(null);
            var list = DomainProvider.ResolvePresenter<ReportTaskListPresenter>(m_db.DataSource, identifier);
            list.Open(RecordingView.Create<IReportTaskListView>(out _), model, null);

            // The filter keeps form code F0503127, which drops 9031. Its one tree entry, 5 mapped
            // to 1, matches the organisation and budget links of 9041 but not those of 9042.
            navigationCalls.Raise("OpenTaskList", new OpenTaskListEventArgs
            {
                ViewState = new ReportFilterViewState { Periods = new List<Period> { new Period(2, 1, 2026) }, FormCodes = new List<string> { "F0503127" },
                    TreeLinks = new Dictionary<int, List<int?>> { [5] = new List<int?> { 1 } } }
            });

            // The open list's model now holds only 9041, so raising the navigation's event
            // reloaded the list with the filter applied.
            Assert.Equal(new[] { 9041 }, list.SimpleModel.Versions.Rows.Cast<DataRow>().Select(r => (int)r["link_saved_form"]));
            // Both presenters are closed by hand because this class does not keep opened
            // presenters.
            list.Close();
            navigation.Close();
        }
    }
}
