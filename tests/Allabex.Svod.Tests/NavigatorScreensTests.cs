/*
 * Exercises the screens that the navigator, lists and cards open, each test against the shared
 * database fixture. A test loads its SQL scripts, replaces the rows it needs with
 * delete-then-insert, clears the thread's synchronization context, resolves a model through
 * ModelProvider and reloads it, then opens the presenter on a RecordingView or a DispatchProxy
 * view. It clears m_opened once the screen under test is open, performs one user action, and then
 * checks either the single presenter that action opened or the rows that Save wrote. The views
 * registered with ViewProvider, m_opened and m_box are all shared with the SvodScreens base class,
 * so each test resets what it reads.
 */
using System.Data;
using System.Reflection;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.AppUpdate;
using Allabex.Svod.DomainModels.Dictionary.Heat;
using Allabex.Svod.DomainModels.Selection;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Selection;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainPresenters.Presenters.AppUpdate;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.ReportStruct;
using Allabex.Svod.DomainModels.RPN;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.DomainPresenters.Presenters.RPN;
using Allabex.Svod.DomainPresenters.Presenters.Schedule;
using Allabex.Svod.DomainPresenters.Presenters.Selection;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Heat;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Svod.Views.UI.RPN;
using Allabex.Svod.Views.UI.Schedule;
using Allabex.Svod.Views.UI.Selection;
using Allabex.Svod.Views.ViewStates.Selection;
using Xunit;
using ViewProvider = Allabex.Core.Views.ViewProvider;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// How 031's screens are opened: a selection run opens (or reloads) its result screen, an older presenter's window title
    /// reaches its frame, the heat protocols' card is titled with its number and a dictionary the navigator opens by its
    /// code as an object code reads the records of that entity, one it opens by no entity reads its own, and the lists with columns
    /// of their own keep what is picked in them (031/sql/dictionary_columns.sql); the host's part (opening a presenter begun) kept by
    /// its extender.
    /// </summary>
    [Collection("ChooseBox")]
    public class NavigatorScreensTests : SvodScreens
    {
        /// <summary>
        /// keepsOpened is true because every test here reads m_opened to learn which presenters an
        /// action opened.
        /// </summary>
        public NavigatorScreensTests(SvodDatabase db) : base(db, keepsOpened: true)
        {
        }

        /// <summary>
        /// The saved selection <paramref name="link"/> on the open list of selections, the view the host makes for a result
        /// screen registered (a new one for each test).
        /// </summary>
        async Task<(SelectionListPresenter List, RecordingView Result)> OpenSelectionListAsync(int link)
        {
            // The result view is registered before anything opens, so the result screen that a run
            // creates is given this view. Its recorded calls are returned for the reload test, and
            // each call of this helper registers a fresh view.
            ViewProvider.RegisterView(RecordingView.Create<ISelectionResultView>(out var result));
            await LoadAsync("base_dictionary.sql", "dictionary_columns.sql");
            // The link is interpolated into the SQL. Deleting both rows first lets the same link
            // be seeded again on every run, and the name inserted here is the text that the result
            // frame's title ends with.
            await m_db.ExecuteAsync($@"delete from dbo.selection_list where link = {link}; delete from dbo.base_dictionary_row where link = {link};
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values ({link}, 'SVOD_LIST_SELECTION', 'S{link}', 'Выборка по школам');
                insert into dbo.selection_list (link, link_user) values ({link}, 77)");
            // Clears the synchronization context left on the thread after the awaits, so the code
            // that follows runs with none set.
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            // The model is resolved for the entity SVOD_LIST_SELECTION and reloaded before the
            // presenter opens, so the list already holds the seeded selection when a run starts.
            var model = new ModelProvider<SelectionListModel>(() => new SelectionListModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "SVOD_LIST_SELECTION", identifier);
            await model.ReloadAsync(identifier);
            var presenter = DomainProvider.ResolvePresenter<SelectionListPresenter>(m_db.DataSource, "SVOD_LIST_SELECTION", model.Identifier);
            presenter.Open(RecordingView.Create<ISelectionListView>(out _), model, null);
            // Cleared after the list itself has opened, so that Assert.Single in the callers sees
            // only what the run opens.
            m_opened.Clear();
            return (presenter, result);
        }

        /// <summary>
        /// Builds the arguments of a group operation over one selection, naming the operation by
        /// its code, such as SELECT or OPEN_IN_EXCEL.
        /// </summary>
        static ObjectGroupOperationEventArgs Run(string operationCode, int link) =>
            new ObjectGroupOperationEventArgs { OperationCode = operationCode, ObjectLinks = new List<int> { link } };

        [Fact]
        public async Task SelectionList_RunningASelectionOpensItsResultTitledWithItsName()
        {
            var (list, _) = await OpenSelectionListAsync(3701);

            list.BackgroundOperation(Run("SELECT", 3701));

            // A SELECT run over 3701 must open exactly one presenter, the selection's result
            // screen, keyed by the selection link.
            var result = Assert.IsType<SelectionResultPresenter>(Assert.Single(m_opened));
            Assert.Equal(3701, Assert.IsType<SelectionResultIdentifier>(result.Identifier).SelectionLink);
            // The title is the fixed prefix followed by the name seeded for link 3701 in
            // base_dictionary_row.
            Assert.Equal("Результат выборки Выборка по школам", ((FrameContext)result.ViewContext).FrameInfo.Text);
            // A plain SELECT opens the result with OpenInExcel false; the next test checks the
            // opposite value.
            Assert.False(Assert.IsType<SelectionResultViewState>(result.OpenViewState).OpenInExcel);
        }

        [Fact]
        public async Task SelectionList_RunningAnOpenSelectionAgainReloadsItsResultInExcel()
        {
            var (list, resultCalls) = await OpenSelectionListAsync(3702);
            list.BackgroundOperation(Run("SELECT", 3702));
            // After the first run, the presenter opened in m_opened is the result screen, still
            // bound to the view that the helper registered.
            var result = (SelectionResultPresenter)Assert.Single(m_opened);
            // the host opens the result screen on the view it made
            result.Open(result.View, result.SimpleModel, result.OpenViewState);
            // RecordingView keeps property values in its private m_properties dictionary. Setting
            // IsOpened there makes the result view report itself as opened, which is what the
            // second run has to find.
            var properties = (Dictionary<string, object>)typeof(RecordingView).GetField("m_properties", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(resultCalls);
            properties["IsOpened"] = true;
            // a new screen would get a view of its own
            ViewProvider.RegisterView(RecordingView.Create<ISelectionResultView>(out _));

            // The second run over the same link must reuse the open result rather than open
            // another one, even though a new view is now registered.
            list.BackgroundOperation(Run("OPEN_IN_EXCEL", 3702));

            // m_opened still holds only the first result, so the second run added no presenter.
            Assert.Same(result, Assert.Single(m_opened));
            // Exactly one RefreshView call must reach the first view, and its first argument
            // carries the view state with OpenInExcel set to true.
            var refresh = Assert.Single(resultCalls.Calls, c => c.Name == "RefreshView");
            Assert.True(Assert.IsType<SelectionResultViewState>(refresh.Args[0]).OpenInExcel);
            result.Close();
        }

        [Fact]
        public void ScheduleOrganization_TheGeneralCalendarOpensInAFrameTitledWithItsName()
        {
            // No database is used here. The calendar presenter is registered and given a view of
            // the test interface under IScheduleView, so the schedule screen's LOAD_PLAN handler
            // can open it.
            PresenterProvider.RegisterPresenter<SchedulePresenter>();
            var calendar = RecordingView.Create<CalendarSelectionTests.IScheduleTestView>(out var calendarCalls);
            ViewProvider.RegisterView<IScheduleView>(calendar);
            // Resolved by type and relation SCHEDULE through PresenterProvider rather than through
            // DomainProvider.
            var presenter = PresenterProvider.ResolvePresenter(typeof(ScheduleOrganizationPresenter), m_db.DataSource, "SCHEDULE");
            presenter.Open(RecordingView.Create<IScheduleOrganizationView>(out var calls));

            // Simulates the view raising CallHandler with the command LOAD_PLAN and an empty
            // argument array.
            calls.Raise("CallHandler", new ViewEventArgs<object[]>("LOAD_PLAN", new object[0]));

            // The frame reaches the calendar through its ViewContext setter, recorded as
            // set_ViewContext, and the setter must be called exactly once.
            var frame = Assert.IsType<FrameContext>(Assert.Single(calendarCalls.Calls, c => c.Name == "set_ViewContext").Args[0]);
            Assert.Equal("Общий календарь сдачи", frame.FrameInfo.Text);
        }

        [Fact]
        public async Task HeatProtocol_EditingAProtocolOpensItsCardTitledWithItsNumber()
        {
            await LoadAsync("base_dictionary.sql", "heat.sql", "dictionary_columns.sql");
            // The dictionary row's code is 7 while the protocol's number is 7-п. The expected
            // title therefore shows that the card reads heat_protocol.number, not the row code.
            await m_db.ExecuteAsync(@"delete from dbo.base_dictionary_row where entity_id = 'SVOD_HEAT_PROTOCOL'; delete from dbo.heat_protocol;
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (4601, 'SVOD_HEAT_PROTOCOL', '7', 'Протокол заседания');
                insert into dbo.heat_protocol (link_protocol, number, date) values (4601, '7-п', '2024-06-01')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<DictionaryHeatProtocolModel>(() => new DictionaryHeatProtocolModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "SVOD_HEAT_PROTOCOL", identifier);
            await model.ReloadAsync(identifier);
            // The list is given a window FrameContext; the card is checked for a frame of its own.
            var presenter = DomainProvider.ResolvePresenter<DictionaryHeatProtocolPresenter>(m_db.DataSource, "SVOD_HEAT_PROTOCOL", model.Identifier,
                new FrameContext(FrameType.Window));
            presenter.Open(RecordingView.Create<IDictionaryHeatProtocolView>(out _), model, null);
            m_opened.Clear();

            // Editing record 4601 must open exactly one card, titled with the protocol sign
            // followed by 7-п.
            presenter.TryEditRecord(new EditBaseDictionaryEntityArgs { Link = 4601 });

            var card = Assert.IsType<DictionaryHeatProtocolEditPresenter>(Assert.Single(m_opened));
            Assert.Equal("Протокол №7-п", ((FrameContext)card.ViewContext).FrameInfo.Text);
        }

        [Fact]
        public async Task Navigator_TheUpdateFilterOpenedByItsCodeListsTheRecordsOfThatEntity()
        {
            await LoadAsync("base_dictionary.sql");
            // Two entities are seeded under codes that share a prefix. Only 4701 is expected back,
            // so the list opened for UPDATE_FILTER_DICT matches its entity code exactly.
            await m_db.ExecuteAsync(@"delete from dbo.base_dictionary_row where entity_id in ('UPDATE_FILTER_DICT', 'UPDATE_FILTER_DICT_MDKS');
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values
                    (4701, 'UPDATE_FILTER_DICT', '01', 'Все муниципалитеты'), (4702, 'UPDATE_FILTER_DICT_MDKS', '02', 'Муниципалитеты МДКС')");
            SynchronizationContext.SetSynchronizationContext(null);

            // The navigator opens the list by code. The presenter appears in m_opened, but the
            // model is made by the test itself, from the presenter's RelationID and Identifier.
            NavigatorTasks.OpenBaseDictionaryList(m_db.DataSource, null, "UPDATE_FILTER_DICT", null);

            // the host makes the model of the screen for its relation and identifier, as the screen opens
            var presenter = Assert.IsType<UpdateFilterDictionaryPresenter>(Assert.Single(m_opened));
            var model = new ModelProvider<UpdateFilterDictionaryModel>(() => new UpdateFilterDictionaryModel(new BaseModelDeps(), new LoadDataProxy()))
                .ResolveModel(m_db.DataSource, presenter.RelationID, presenter.Identifier);
            await model.ReloadAsync(presenter.Identifier);
            // Each row is flattened to LINK|CODE|NAME, so one string compares all three columns.
            Assert.Equal(new[] { "4701|01|Все муниципалитеты" }, model.Data.Rows.Cast<DataRow>().Select(r => r["LINK"] + "|" + r["CODE"] + "|" + r["NAME"]));
        }

        [Fact]
        public async Task Navigator_TheUsersWhoMayUnlockCellsReadTheirEntityAndSaveTheUsersPickedOnce()
        {
            await LoadAsync("base_dictionary.sql", "dictionary_columns.sql");
            // Both tables start empty, so the single row expected after Save is the one written by
            // this test.
            await m_db.ExecuteAsync("delete from dbo.users_for_unlock_cells; delete from dbo.base_dictionary_row where entity_id = 'USERS_FOR_UNLOCK_CELLS'");
            SynchronizationContext.SetSynchronizationContext(null);

            // the navigator opens the list by no entity of its own
            NavigatorTasks.OpenBaseDictionaryList(m_db.DataSource, null, "USERS_FOR_UNLOCK_CELLS", null);

            var presenter = Assert.IsType<UsersForUnlockCellsPresenter>(Assert.Single(m_opened));
            var model = new ModelProvider<UsersForUnlockCellsModel>(() => new UsersForUnlockCellsModel(new BaseModelDeps(), new LoadDataProxy()))
                .ResolveModel(m_db.DataSource, presenter.RelationID, presenter.Identifier);
            await model.ReloadAsync(presenter.Identifier);
            presenter.Open(RecordingView.Create<IUsersForUnlockCellsView>(out var calls), model, null);
            // One user, given by link, login and full name, is picked under two relations,
            // individual users and user groups.
            var picked = new DictionaryList { new SerializableDictionary<string> { ["LINK_USER"] = 501, ["USER"] = "ivanov", ["FIO"] = "Иванов И. И." } };
            presenter.OnValuesSelected(calls, picked, new BaseSelectModifyingContext { RelationID = "SVOD_USER_LIST" });
            presenter.OnValuesSelected(calls, picked, new BaseSelectModifyingContext { RelationID = "SVOD_USER_GROUP_LIST" });
            // Even though the user was picked twice, one row is expected: the second pick of the
            // same user adds no second record.
            presenter.Save(null);

            // No message may reach the message box during the pick or the save.
            Assert.Empty(m_box.Shown);
            // The saved row is joined back to its base_dictionary_row, which proves that the
            // record was created under the USERS_FOR_UNLOCK_CELLS entity.
            Assert.Equal(new[] { "USERS_FOR_UNLOCK_CELLS|501|ivanov|Иванов И. И." }, await m_db.QueryAsync(@"select r.entity_id || '|' || d.link_user || '|' || d.loginame || '|' || d.fio
                from dbo.users_for_unlock_cells d join dbo.base_dictionary_row r on r.link = d.link"));
        }

        [Fact]
        public async Task Navigator_TheExcelImportSettingsKeepTheFormsPickedFromTheFormListAndTheOrganisation()
        {
            await LoadAsync("base_dictionary.sql", "dictionary_columns.sql", "report_forms.sql");
            // Setting 3501 starts with a path only. Forms 31 and 47 are the two forms that the
            // form list can offer.
            await m_db.ExecuteAsync(@"delete from dbo.excel_import_settings; delete from dbo.base_dictionary_row where entity_id = 'EXCEL_IMPORT_SETTINGS';
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (3501, 'EXCEL_IMPORT_SETTINGS', 'XLS', 'Импорт отчетов');
                insert into dbo.excel_import_settings (link, path) values (3501, '/srv/excel');
                delete from dbo.report_form; insert into dbo.report_form (link_form, form_code, name, begin_date) values
                    (31, '0503117', 'Отчет об исполнении бюджета', '2026-01-01'), (47, '0503127', 'Отчет ГРБС', '2026-01-01')");
            SynchronizationContext.SetSynchronizationContext(null);
            NavigatorTasks.OpenBaseDictionaryList(m_db.DataSource, null, "EXCEL_IMPORT_SETTINGS", null);
            var presenter = Assert.IsType<ExcelImportSettingsPresenter>(Assert.Single(m_opened));
            var model = new ModelProvider<ExcelImportSettingsModel>(() => new ExcelImportSettingsModel(new BaseModelDeps(), new LoadDataProxy()))
                .ResolveModel(m_db.DataSource, presenter.RelationID, presenter.Identifier);
            await model.ReloadAsync(presenter.Identifier);
            presenter.Open(RecordingView.Create<IExcelImportSettingsView>(out var calls), model, null);

            // the form list the setting picks from lists the forms; both picked: the second goes into a copy of the setting
            m_opened.Clear();
            // Asking to pick LINK_FORM with no current row opens the form dictionary; the test
            // then reads that dictionary's rows itself.
            presenter.OnValuesSelecting(new SelectingViewEventArgs("LINK_FORM", null));
            var forms = Assert.IsType<ReportStructDictionaryPresenter>(Assert.Single(m_opened));
            var formList = new ModelProvider<ReportStructDictionaryModel>(() => new ReportStructDictionaryModel(new BaseModelDeps(), new LoadDataProxy()))
                .ResolveModel(m_db.DataSource, forms.RelationID, forms.Identifier);
            await formList.ReloadAsync(forms.Identifier);
            var picked = new DictionaryList();
            // Each form row is copied with its link, code and dates, so both 31 and 47 are picked
            // together.
            foreach (DataRow form in formList.Data.Rows)
                picked.Add(new SerializableDictionary<string> { ["LINK_FORM"] = form["LINK_FORM"], ["CODE"] = form["CODE"], ["BEGIN_DATE"] = form["BEGIN_DATE"], ["END_DATE"] = form["END_DATE"] });
            // Current is 3501, so the picks apply to that setting. The organisation picked next is
            // applied the same way.
            presenter.OnValuesSelected(calls, picked, new BaseSelectModifyingContext { RelationID = "LINK_FORM", Current = 3501 });
            presenter.OnValuesSelected(calls, new DictionaryList { new SerializableDictionary<string> { ["LINK_ORGANIZATION"] = 301, ["ORGANIZATION_CODE"] = "0102",
                ["ORGANIZATION_NAME_SHORT"] = "Минфин", ["LINK_BUDGET"] = 5, ["BUDGET_CODE"] = "01", ["BUDGET_NAME"] = "Бюджет субъекта" } },
                new BaseSelectModifyingContext { RelationID = "LINK_ORGANIZATION", Current = 3501 });
            presenter.Save(null);

            Assert.Empty(m_box.Shown);
            // Worked trace: form 0503117 stays on setting 3501 and takes the organisation as 0102
            // - Минфин and the budget as 01 - Бюджет субъекта. Form 0503127 is saved on a copy
            // with the same path and empty organisation and budget.
            Assert.Equal(new[] { "/srv/excel|0503117|31|0102 - Минфин|01 - Бюджет субъекта", "/srv/excel|0503127|47||" }, await m_db.QueryAsync(
                @"select d.path || '|' || d.form_code || '|' || d.link_form || '|' || coalesce(d.organization, '') || '|' || coalesce(d.budget, '')
                    from dbo.excel_import_settings d join dbo.base_dictionary_row r on r.link = d.link where r.code = 'XLS' order by d.form_code"));
        }

        [Fact]
        public async Task Navigator_TheOrganisationPickedForAReorganisationIsSavedWithIt()
        {
            await LoadAsync("base_dictionary.sql", "dictionary_columns.sql");
            // The reorganisation row starts with blank code and name; the expected row shows both
            // filled from the pick.
            await m_db.ExecuteAsync(@"delete from dbo.dictionary_reorganization; delete from dbo.base_dictionary_row where entity_id = 'DICTIONARY_REORGANIZATION';
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (3601, 'DICTIONARY_REORGANIZATION', '', '')");
            SynchronizationContext.SetSynchronizationContext(null);
            NavigatorTasks.OpenBaseDictionaryList(m_db.DataSource, null, "DICTIONARY_REORGANIZATION", null);
            var presenter = Assert.IsType<DictionaryReorganizationPresenter>(Assert.Single(m_opened));
            var model = new ModelProvider<DictionaryReorganizationModel>(() => new DictionaryReorganizationModel(new BaseModelDeps(), new LoadDataProxy()))
                .ResolveModel(m_db.DataSource, presenter.RelationID, presenter.Identifier);
            await model.ReloadAsync(presenter.Identifier);
            presenter.Open(RecordingView.Create<IDictionaryReorganizationView>(out var calls), model, null);

            // the first row of the tree takes the organisation picked
            presenter.OnValuesSelected(calls, new DictionaryList { new SerializableDictionary<string> { ["LINK_ORGANIZATION"] = 301, ["CODE"] = "0102",
                ["NAME"] = "Министерство финансов", ["NAME_SHORT"] = "Минфин", ["INN"] = "0275000001" } },
                new BaseSelectModifyingContext { RelationID = "DICTIONARY_UCHR", Current = 0 });
            // After Save, the row carries CODE 0102, NAME, link 301, NAME_SHORT and INN, all from
            // the single organisation picked.
            presenter.Save(null);

            Assert.Empty(m_box.Shown);
            Assert.Equal(new[] { "3601|0102|Министерство финансов|301|Минфин|0275000001" }, await m_db.QueryAsync(
                @"select r.link || '|' || r.code || '|' || r.name || '|' || d.link_organization || '|' || d.name_short || '|' || d.inn
                    from dbo.dictionary_reorganization d join dbo.base_dictionary_row r on r.link = d.link"));
        }

        [Fact]
        public async Task Navigator_TheOrganisationPickedIn243nExchangeGoesToEachRowChecked()
        {
            await LoadAsync("base_dictionary.sql", "dictionary_columns.sql");
            // Two exchange rows, 3711 and 3712, are seeded so that the test can tell one-row
            // application from application to every checked row.
            await m_db.ExecuteAsync(@"delete from dbo.dictionary_243n_eod; delete from dbo.base_dictionary_row where entity_id = 'SVOD_243N_EOD';
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (3711, 'SVOD_243N_EOD', '1', 'Обмен 1'), (3712, 'SVOD_243N_EOD', '2', 'Обмен 2')");
            SynchronizationContext.SetSynchronizationContext(null);
            NavigatorTasks.OpenBaseDictionaryList(m_db.DataSource, null, "SVOD_243N_EOD", null);
            var presenter = Assert.IsType<Dictionary243nEODPresenter>(Assert.Single(m_opened));
            var model = new ModelProvider<Dictionary243nEODModel>(() => new Dictionary243nEODModel(new BaseModelDeps(), new LoadDataProxy()))
                .ResolveModel(m_db.DataSource, presenter.RelationID, presenter.Identifier);
            await model.ReloadAsync(presenter.Identifier);
            // CheckedRowsView, from the column tests, is created as a DispatchProxy over the 243n
            // view so that the rows it lists count as checked.
            var view = DispatchProxy.Create<IDictionary243nEODView, DictionaryColumnsTests.CheckedRowsView>();
            // The view is opened first and every loaded row is then checked, so both 3711 and 3712
            // are checked when the pick arrives.
            presenter.Open(view, model, null);
            ((DictionaryColumnsTests.CheckedRowsView)(object)view).Checked.AddRange(model.Data.Rows.Cast<DataRow>());

            // Current names only 3711, yet the expected result gives 3712 the same organisation
            // and budget, because the pick goes to every checked row.
            presenter.OnValuesSelected(view, new DictionaryList { new SerializableDictionary<string> { ["LINK_ORGANIZATION"] = 301, ["ORGANIZATION_CODE"] = "0102",
                ["ORGANIZATION_NAME_SHORT"] = "Минфин", ["LINK_BUDGET"] = 5, ["BUDGET_CODE"] = "01", ["BUDGET_NAME"] = "Бюджет субъекта" } },
                new BaseSelectModifyingContext { RelationID = "BUDGET_HIERARCHY", Current = 3711 });
            presenter.Save(null);

            Assert.Empty(m_box.Shown);
            // Organisation and budget are stored as code, a dash and name, for example 0102 -
            // Минфин, ordered by link.
            Assert.Equal(new[] { "3711|0102 - Минфин|01 - Бюджет субъекта", "3712|0102 - Минфин|01 - Бюджет субъекта" },
                await m_db.QueryAsync("select link || '|' || organization || '|' || budget from dbo.dictionary_243n_eod order by link"));
        }

        /// <summary>A list whose active row is <see cref="Active"/>.</summary>
        public class ActiveRowView : RecordingView
        {
            /// <summary>
            /// The value that the proxy returns for ActiveRowLink. Null until the test sets it
            /// after opening.
            /// </summary>
            public object Active;

            /// <summary>
            /// Answers the getter of ActiveRowLink from the field and passes every other call to
            /// RecordingView's own recording.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args) => method.Name == "get_ActiveRowLink" ? Active : base.Invoke(method, args);
        }

        [Fact]
        public async Task Navigator_TheFormsOfTheEArchiveKeepTheFormAndTheNomenclatureItemPickedForTheActiveRow()
        {
            await LoadAsync("base_dictionary.sql", "dictionary_columns.sql");
            await m_db.ExecuteAsync(@"delete from dbo.eod_mskearc_form; delete from dbo.base_dictionary_row where entity_id = 'SVOD_EOD_MSKEARC_FORM';
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (3801, 'SVOD_EOD_MSKEARC_FORM', 'A1', 'Архив')");
            SynchronizationContext.SetSynchronizationContext(null);
            NavigatorTasks.OpenBaseDictionaryList(m_db.DataSource, null, "SVOD_EOD_MSKEARC_FORM", null);
            var presenter = Assert.IsType<DictionaryEODMskEarcPresenter>(Assert.Single(m_opened));
            var model = new ModelProvider<DictionaryEODMskEarcModel>(() => new DictionaryEODMskEarcModel(new BaseModelDeps(), new LoadDataProxy()))
                .ResolveModel(m_db.DataSource, presenter.RelationID, presenter.Identifier);
            await model.ReloadAsync(presenter.Identifier);
            // The proxy makes the archive-forms view report 3801 as its active row once Active is
            // set after Open.
            var view = DispatchProxy.Create<IDictionaryEODMskEarcView, ActiveRowView>();
            presenter.Open(view, model, null);
            ((ActiveRowView)(object)view).Active = 3801;

            // The form code is picked through REPORT_GENERATOR, with an empty task description as
            // Current; row 3801 receives it because it is the active row.
            presenter.OnValuesSelected(view, new DictionaryList { new SerializableDictionary<string> { ["CODE"] = "0503117" } },
                new BaseSelectModifyingContext { RelationID = "REPORT_GENERATOR", Current = new Allabex.Svod.Utils.Structures.Dictionary.SvodTaskDescription() });
            // No Current is given for the nomenclature pick; PID 12 and CODE 01-05 still land on
            // the active row.
            presenter.OnValuesSelected(view, new DictionaryList { new SerializableDictionary<string> { ["PID"] = "12", ["CODE"] = "01-05" } },
                new BaseSelectModifyingContext { RelationID = "SVOD_NOMENCLATURE_MSKEARC_FORM" });
            presenter.Save(null);

            Assert.Empty(m_box.Shown);
            // Expected trace: 3801 keeps form 0503117, nomenclature code 01-05 and PID 12 in a
            // single row.
            Assert.Equal(new[] { "3801|0503117|01-05|12" }, await m_db.QueryAsync("select link || '|' || form_code || '|' || num_code || '|' || pid from dbo.eod_mskearc_form"));
        }

        [Fact]
        public async Task Navigator_AHeatVersionKeepsTheTariffAndTheVariantPicked()
        {
            await LoadAsync("base_dictionary.sql", "dictionary_columns.sql");
            await m_db.ExecuteAsync(@"delete from dbo.heat_version; delete from dbo.base_dictionary_row where entity_id = 'HEAT_VERSION';
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (3901, 'HEAT_VERSION', 'V1', 'Версия 2026')");
            SynchronizationContext.SetSynchronizationContext(null);
            NavigatorTasks.OpenBaseDictionaryList(m_db.DataSource, null, "HEAT_VERSION", null);
            var presenter = Assert.IsType<DictionaryHeatVersionPresenter>(Assert.Single(m_opened));
            var model = new ModelProvider<DictionaryHeatVersionModel>(() => new DictionaryHeatVersionModel(new BaseModelDeps(), new LoadDataProxy()))
                .ResolveModel(m_db.DataSource, presenter.RelationID, presenter.Identifier);
            await model.ReloadAsync(presenter.Identifier);
            presenter.Open(RecordingView.Create<IDictionaryHeatVersionView>(out var calls), model, null);

            // Tariff 11 with code T1 and then variant 21 with code B2 are picked with Current 0;
            // the only seeded version, 3901, receives both.
            presenter.OnValuesSelected(calls, new DictionaryList { new SerializableDictionary<string> { ["LINK_DICTION_ROW"] = 11, ["CODE"] = "T1" } },
                new BaseSelectModifyingContext { RelationID = "TarifType", Current = 0 });
            presenter.OnValuesSelected(calls, new DictionaryList { new SerializableDictionary<string> { ["LINK_DICTION_ROW"] = 21, ["CODE"] = "B2" } },
                new BaseSelectModifyingContext { RelationID = "Variant", Current = 0 });
            presenter.Save(null);

            Assert.Empty(m_box.Shown);
            Assert.Equal(new[] { "3901|11|T1|21|B2" }, await m_db.QueryAsync(
                "select link || '|' || link_tarif || '|' || code_tarif || '|' || link_variant || '|' || code_variant from dbo.heat_version"));
        }

        [Fact]
        public async Task Navigator_AHeatTaskKeepsTheOrderPickedAndOpensTheReportOfItsTask()
        {
            await LoadAsync("base_dictionary.sql", "dictionary_columns.sql", "report_task_list.sql", "task_description.sql");
            // Task 941 has an order row beginning 2026-02-01 and one saved form, 9411, for 2026;
            // the report search is expected to find that form.
            await m_db.ExecuteAsync(@"delete from dbo.heat_task_prikaz; delete from dbo.base_dictionary_row where entity_id = 'DICTIONARY_HEAT_TASK_PRIKAZ';
                delete from dbo.saved_form where link_task = 941;
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (3951, 'DICTIONARY_HEAT_TASK_PRIKAZ', 'Z1', 'Задание 1');
                insert into dbo.heat_task_prikaz (link, link_task, begin_date) values (3951, 941, '2026-02-01');
                insert into dbo.saved_form (link_saved_form, link_task, link_form, ""year"") values (9411, 941, 31, 2026)");
            SynchronizationContext.SetSynchronizationContext(null);
            NavigatorTasks.OpenBaseDictionaryList(m_db.DataSource, null, "DICTIONARY_HEAT_TASK_PRIKAZ", null);
            var presenter = Assert.IsType<DictionaryHeatTaskPrikazPresenter>(Assert.Single(m_opened));
            var model = new ModelProvider<DictionaryHeatTaskPrikazModel>(() => new DictionaryHeatTaskPrikazModel(new BaseModelDeps(), new LoadDataProxy()))
                .ResolveModel(m_db.DataSource, presenter.RelationID, presenter.Identifier);
            await model.ReloadAsync(presenter.Identifier);
            presenter.Open(RecordingView.Create<IDictionaryHeatTaskPrikazView>(out var calls), model, null);

            // the begin date set stays; the end date empty takes the order's
            presenter.OnValuesSelected(calls, new DictionaryList { new SerializableDictionary<string> { ["LINK_PRIKAZ"] = 61, ["NUMBER"] = "7-п",
                ["DATE"] = new DateTime(2026, 1, 10), ["DATE_BEGIN"] = new DateTime(2026, 1, 1), ["DATE_END"] = new DateTime(2026, 12, 31) } },
                new BaseSelectModifyingContext { RelationID = "NumberPrikaz", Current = 0 });
            // Save writes the picked order before the search runs. m_opened is then cleared so
            // that only the report opened by FIND_REPORT is counted.
            presenter.Save(null);
            m_opened.Clear();
            presenter.BackgroundOperation(new ObjectGroupOperationEventArgs { OperationCode = "FIND_REPORT", ObjectLinks = new List<int> { 3951 } });

            Assert.Empty(m_box.Shown);
            // Worked trace: task 941, order 61 and number 7-п are taken from the pick. The begin
            // date stays 2026-02-01 rather than the order's 2026-01-01, and the end date becomes
            // the order's 2026-12-31.
            Assert.Equal(new[] { "941|61|7-п|2026-02-01|2026-12-31" }, await m_db.QueryAsync(
                "select link_task || '|' || link_prikaz || '|' || number || '|' || begin_date::date || '|' || end_date::date from dbo.heat_task_prikaz"));
            // FIND_REPORT over row 3951 must open exactly one report presenter, and its identifier
            // must point to saved form 9411.
            Assert.Equal(9411, Assert.IsType<ReportIdentifier2>(Assert.IsType<ReportPresenter2>(Assert.Single(m_opened)).Identifier).SavedFormLink);
        }

        [Fact]
        public async Task Navigator_ANewNoticeOpensTheReportOfThePrimaryFormForTheNoticesBudgetAndOrganisation()
        {
            await LoadAsync("base_dictionary.sql", "wiki_news_notice.sql");
            // No notice rows are seeded; only the primary form 31 and the details, budget 5 and
            // organisation 301, are stored for RPN_NOTICE_LIST.
            await m_db.ExecuteAsync(@"delete from dbo.notice_list_primary_form; delete from dbo.notice_list_details;
                insert into dbo.notice_list_primary_form (entity_id, link_form) values ('RPN_NOTICE_LIST', 31);
                insert into dbo.notice_list_details (entity_id, link_budget, link_organization) values ('RPN_NOTICE_LIST', 5, 301)");
            SynchronizationContext.SetSynchronizationContext(null);
            NavigatorTasks.OpenBaseDictionaryList(m_db.DataSource, null, "RPN_NOTICE_LIST", null);
            var presenter = Assert.IsType<NoticeListPresenter>(Assert.Single(m_opened));
            var model = new ModelProvider<NoticeListModel>(() => new NoticeListModel(new BaseModelDeps(), new LoadDataProxy()))
                .ResolveModel(m_db.DataSource, presenter.RelationID, presenter.Identifier);
            await model.ReloadAsync(presenter.Identifier);
            presenter.Open(RecordingView.Create<INoticeListView>(out _), model, null);
            m_opened.Clear();

            // Editing link -1, the new notice of the test's name, must open the report of form 31
            // for budget 5 and organisation 301.
            presenter.TryEditRecord(new EditBaseDictionaryEntityArgs { Link = -1 });

            var report = Assert.IsType<ReportIdentifier2>(Assert.IsType<ReportPresenter2>(Assert.Single(m_opened)).Identifier);
            // The three identifier links are joined into one string so that a single assertion
            // compares them in the order form, budget, organisation.
            Assert.Equal("31|5|301", $"{report.FormLink}|{report.BudgetLink}|{report.OrganizationLink}");
        }

        [Fact]
        public async Task UniDictPick_TheValueOfAnAttributeIsPickedFromTheRowsOfItsDictionary()
        {
            await LoadAsync("base_dictionary.sql", "unidict.sql", "unidict_item.sql");
            // Dictionary 4801 gets two rows inserted with 75104 first; the expected order puts
            // 12300 first, so the picker lists them sorted by code.
            await m_db.ExecuteAsync(@"delete from dbo.unidict where link_diction = 4801;
                insert into dbo.unidict (link_diction, code, name) values (4801, 'OKOPF', 'ОКОПФ');
                insert into dbo.unidict_row (link_diction, code, name) values (4801, '75104', 'Муниципальные казенные учреждения'), (4801, '12300', 'Общества')");
            SynchronizationContext.SetSynchronizationContext(null);
            var attributes = DomainProvider.ResolvePresenter<AttributesDictionaryPresenter>(m_db.DataSource, "DICTIONARY_ATTRIBUTE", new BaseDictionaryIdentifier());
            // The attributes model is resolved but never reloaded. Opening the picker needs only
            // the row passed to OnValuesSelecting.
            attributes.Open(RecordingView.Create<IAttributesDictionaryView>(out _), new ModelProvider<AttributesDictionaryModel>(() => new AttributesDictionaryModel(new BaseModelDeps(), new LoadDataProxy()))
                .ResolveModel(m_db.DataSource, "DICTIONARY_ATTRIBUTE", new BaseDictionaryIdentifier()), null);
            // A one-column table exists only to produce a DataRow that carries LINK_DICTION 4801
            // as the attribute's dictionary.
            var attribute = new DataTable();
            attribute.Columns.Add("LINK_DICTION", typeof(int));

            attributes.OnValuesSelecting(new SelectingViewEventArgs("ATTRIBUTE_UNIDICT_COLUMN", attribute.Rows.Add(4801)));

            // The pick must open exactly one item picker, whose identifier leads the reloaded
            // model to the rows of dictionary 4801.
            var picker = Assert.IsType<UniDictItemSelectPresenter>(Assert.Single(m_opened));
            var model = new ModelProvider<UniDictItemSelectModel>(() => new UniDictItemSelectModel(new BaseModelDeps(), new LoadDataProxy()))
                .ResolveModel(m_db.DataSource, picker.RelationID, picker.Identifier);
            await model.ReloadAsync(picker.Identifier);
            Assert.Equal(new[] { "12300|Общества", "75104|Муниципальные казенные учреждения" }, model.Data.Rows.Cast<DataRow>().Select(r => r["CODE"] + "|" + r["NAME"]));
        }

        [Fact]
        public async Task Navigator_EachOrganisationPickedForTheElectronicBudgetLoadIsSavedAsARecord()
        {
            await LoadAsync("base_dictionary.sql", "dictionary_columns.sql");
            // No EB_DICT_REPORTS rows exist beforehand, so every record found afterwards comes
            // from the two organisations picked.
            await m_db.ExecuteAsync("delete from dbo.eb_dict_reports; delete from dbo.base_dictionary_row where entity_id = 'EB_DICT_REPORTS'");
            SynchronizationContext.SetSynchronizationContext(null);
            NavigatorTasks.OpenBaseDictionaryList(m_db.DataSource, null, "EB_DICT_REPORTS", null);
            var presenter = Assert.IsType<EbudgetReportLoadPresenter>(Assert.Single(m_opened));
            var model = new ModelProvider<EbudgetReportLoadModel>(() => new EbudgetReportLoadModel(new BaseModelDeps(), new LoadDataProxy()))
                .ResolveModel(m_db.DataSource, presenter.RelationID, presenter.Identifier);
            await model.ReloadAsync(presenter.Identifier);
            presenter.Open(RecordingView.Create<IEbudgetReportLoadView>(out var calls), model, null);

            // picked with no row current: a record each
            presenter.OnValuesSelected(calls, new DictionaryList
            {
                new SerializableDictionary<string> { ["LINK_ORGANIZATION"] = 301, ["ORGANIZATION_CODE"] = "0102", ["ORGANIZATION_NAME_SHORT"] = "Минфин", ["LINK_BUDGET"] = 5, ["BUDGET_CODE"] = "01", ["BUDGET_NAME"] = "Бюджет субъекта" },
                new SerializableDictionary<string> { ["LINK_ORGANIZATION"] = 302, ["ORGANIZATION_CODE"] = "0103", ["ORGANIZATION_NAME_SHORT"] = "Минздрав", ["LINK_BUDGET"] = 5, ["BUDGET_CODE"] = "01", ["BUDGET_NAME"] = "Бюджет субъекта" }
            }, new BaseSelectModifyingContext { RelationID = "BUDGET_HIERARCHY" });
            // With no Current, Save writes one record for each organisation: 301 and 302, coded
            // 0102 and 0103.
            presenter.Save(null);

            Assert.Empty(m_box.Shown);
            // Each record's code equals its organisation code, and both records carry the same
            // budget, 01 - Бюджет субъекта.
            Assert.Equal(new[] { "0102|0102 - Минфин|01 - Бюджет субъекта", "0103|0103 - Минздрав|01 - Бюджет субъекта" }, await m_db.QueryAsync(
                @"select r.code || '|' || d.organization || '|' || d.budget from dbo.eb_dict_reports d join dbo.base_dictionary_row r on r.link = d.link
                   where r.entity_id = 'EB_DICT_REPORTS' order by r.code"));
        }
    }
}
