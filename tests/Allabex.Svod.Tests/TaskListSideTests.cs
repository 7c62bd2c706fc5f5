/*
 * Tests the screens beside the report task list and the control-sum editors, each opened on a
 * RecordingView. OpenSvodSettingsAsync seeds attributes and form tables, then opens the
 * consolidation settings presenter for the SvodSettings tests. OpenCheckListAsync seeds report
 * 9012 and opens the checking list for the CheckList tests, clearing m_opened so that later
 * assertions see only what an operation opens. Most control-sum tests call OnValuesSelected
 * directly, passing a picked DictionaryList and a context whose RelationID names what was picked.
 * They then check the rows the context carried.
 */
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.Report;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.Views.UI.Report;
using Allabex.Svod.Views.UI.Report.TaskList;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The side screens of the report task list (the checking list, the consolidation settings of forms) and the
    /// editors of control-sum rules (031 Presenters/Report, Report/TaskList, CheckSums) opened with a view, over
    /// 031/sql (report_svod_settings.sql, unidict_item.sql, report_task_list.sql, saved_form_status_*.sql).
    /// </summary>
    [Collection("ChooseBox")]
    public class TaskListSideTests : SvodScreens
    {
        public TaskListSideTests(SvodDatabase db) : base(db, keepsOpened: true)
        {
        }

        /// <summary>
        /// Attributes 41 (dictionary 1001, a reference list, its code column), 42 (dictionary 1001, a list of values, its
        /// column 2), 43 (dictionary 1001, not of form 31) and 44 (no dictionary); form 31 has 41, 42, 44, form 32 has 43;
        /// form 31 has the tables 1 and 2.
        /// </summary>
        async Task<(ReportSvodSettingsPresenter Presenter, ReportSvodSettingsModel Model, RecordingView Calls)> OpenSvodSettingsAsync()
        {
            await LoadAsync("report_svod_settings.sql");
            // report_form_table is cleared so that the only tables are 3101 and 3102 of form 31
            // and 3201 of form 32. Type 2 marks a reference list and type 1 a list of values;
            // diction_col_order picks the dictionary column the value comes from.
            await m_db.ExecuteAsync(@"delete from dbo.svod_attribute; delete from dbo.report_form_attribute; delete from dbo.report_form_table;
                insert into dbo.svod_attribute (link_attribute, code, name, link_diction, type_attribute, diction_col_order) values
                    (41, 'a1', 'ОКТМО', 1001, 2, 0), (42, 'a2', 'Территория', 1001, 1, 2), (43, 'a3', 'ОКТМО другой формы', 1001, 2, 0), (44, 'a4', 'Примечание', null, 1, 0);
                insert into dbo.report_form_attribute values (31, 41), (31, 42), (31, 44), (32, 43);
                insert into dbo.report_form_table (link_table, link_form, code, name) values (3101, 31, '1', 'Доходы'), (3102, 31, '2', 'Расходы'), (3201, 32, '1', 'Касса')");
            SynchronizationContext.SetSynchronizationContext(null);
            // The settings model is not built; its data appears only through the load events the
            // tests raise.
            var model = new ReportSvodSettingsModel { DataSource = m_db.DataSource };
            var presenter = DomainProvider.ResolvePresenter<ReportSvodSettingsPresenter>(m_db.DataSource);
            presenter.Open(RecordingView.Create<IReportSvodSettingsView>(out var calls), model, null);
            return (presenter, model, calls);
        }

        [Fact]
        public async Task SvodSettings_LoadingAFormShowsTheAttributesAndTheirFormsAndThenItsTables()
        {
            var (_, model, calls) = await OpenSvodSettingsAsync();

            // Loading the settings of form 31 fills the attribute dictionary and the form's
            // attributes; loading its tables comes as a second event.
            calls.Raise("LoadSvodSettingsData", new LoadSvodSettingsAdditionalData(31));
            calls.Raise("LoadFormTables", new LoadSvodSettingsAdditionalData(31));

            Assert.Empty(m_box.Shown);
            // The dictionary lists all four attributes, including 43 of form 32, each with its
            // column order: 42 uses column 2, the others 0.
            Assert.Equal(new[] { "41|0", "42|2", "43|0", "44|0" },
                model.AttributesDictionary.Rows.Cast<DataRow>().Select(r => r["LINK_ATTRIBUTE"] + "|" + r["DICTION_COL_ORDER"]));
            // Only form 31's attributes 41, 42 and 44 are listed, so 43 of form 32 is left out.
            Assert.Equal(new[] { 41, 42, 44 }, model.Data.Tables["FORM_ATTRIBUTES"].Rows.Cast<DataRow>().Select(r => (int)r["LINK_ATTRIBUTE"]));
            // Table 3201 belongs to form 32 and is left out.
            Assert.Equal(new[] { "Доходы", "Расходы" }, model.Data.Tables["FORM_TABLES"].Rows.Cast<DataRow>().Select(r => (string)r["NAME"]));
            Assert.Equal(31, Assert.Single(calls.Calls, c => c.Name == "AfterLoadSvodSettings").Args[0]);
            Assert.Equal(31, Assert.Single(calls.Calls, c => c.Name == "AfterLoadFormTables").Args[0]);
        }

        [Fact]
        public async Task SvodSettings_ADictionaryRowPickedFillsEveryAttributeOfTheFormOnThatDictionary()
        {
            var (presenter, model, calls) = await OpenSvodSettingsAsync();
            calls.Raise("LoadSvodSettingsData", new LoadSvodSettingsAdditionalData(31));
            // Each attribute has a column named by its link plus a _VALUE column. Two rows let the
            // test show that only the row at DATA_ROW_INDEX 1 is filled.
            var data = new DataTable();
            foreach (var column in new[] { "41", "41_VALUE", "42", "42_VALUE", "43", "43_VALUE", "44", "44_VALUE" })
                data.Columns.Add(column, typeof(object));
            data.Rows.Add();
            data.Rows.Add();
            // One row of dictionary 1001 is picked: link 7001, CODE 45000000, and 'Москва' in
            // COL2.
            var picked = new DictionaryList { new Dictionary<string, object> { ["LINK_DICTION_ROW"] = 7001, ["CODE"] = "45000000", ["COL2"] = "Москва" } };

            // The context says the pick was made for attribute 41 of form 31 on row 1 of data.
            presenter.OnValuesSelected(calls, picked, new BaseSelectModifyingContext
            {
                RelationID = "UNIDICT_SELECT",
                Current = new SerializableDictionary<string, object> { ["LINK_ATTRIBUTE"] = 41, ["LINK_FORM"] = 31, ["DATA_ROW_INDEX"] = 1, ["DATA"] = data }
            });

            // the reference list keeps the code and the row's link, the list of values its column 2; 43 is of another form, 44 of no dictionary
            var row = data.Rows[1];
            // Attribute 41 takes the code into 41 and the link 7001 into 41_VALUE. Attribute 42,
            // with diction_col_order 2, takes COL2 into both of its columns.
            Assert.Equal(new object[] { "45000000", 7001, "Москва", "Москва" }, new[] { row["41"], row["41_VALUE"], row["42"], row["42_VALUE"] });
            Assert.All(new[] { "43", "43_VALUE", "44", "44_VALUE" }, c => Assert.Equal(DBNull.Value, row[c]));
            // Row 0 was not the target row, so it stays fully DBNull.
            Assert.All(data.Rows[0].ItemArray, v => Assert.Equal(DBNull.Value, v));
            Assert.Contains(calls.Calls, c => c.Name == "Selected");
        }

        [Fact]
        public async Task CheckSumsEditor_ValidatingARowCodeGivesTheViewTheRowOfTheDictionary()
        {
            await LoadAsync("unidict.sql", "unidict_item.sql");
            // Dictionary 1101 has two rows: 010 with link 11012 and 020 with link 11012 replaced
            // by 11011 for 010 and 11012 for 020.
            await m_db.ExecuteAsync(@"delete from dbo.unidict where link_diction = 1101;
                insert into dbo.unidict (link_diction, code, name) values (1101, 'ROWS', 'Строки формы');
                insert into dbo.unidict_row (link_diction_row, link_diction, code, name) values (11011, 1101, '010', 'Доходы'), (11012, 1101, '020', 'Расходы')");
            SynchronizationContext.SetSynchronizationContext(null);
            var presenter = DomainProvider.ResolvePresenter<CheckSumsEditorPresenter>(m_db.DataSource);
            presenter.Open(RecordingView.Create<ICheckSumsEditorView>(out var calls), new CheckSumsEditorModel { DataSource = m_db.DataSource }, null);
            var term = new object();

            // Code 020 exists in dictionary 1101 and code 030 does not, so one valid and one
            // invalid answer are expected, in that order.
            calls.Raise("ValidateRowCode", new ValidateRowCodeEventArgs { DictionLink = 1101, Code = "020", TermControl = term });
            calls.Raise("ValidateRowCode", new ValidateRowCodeEventArgs { DictionLink = 1101, Code = "030", TermControl = term });

            // A found code answers True with its row link 11012. A missing code answers False with
            // link 0.
            Assert.Equal(new[] { "True|11012", "False|0" },
                calls.Calls.Where(c => c.Name == "AfterValidateRowCode").Select(c => c.Args[0] + "|" + c.Args[1]));
            // The TermControl passed in comes back unchanged as the third argument, checked by
            // reference.
            Assert.All(calls.Calls.Where(c => c.Name == "AfterValidateRowCode"), c => Assert.Same(term, c.Args[2]));
        }

        [Fact]
        public void CheckSumsEditor_SeveralSidewallRowsPickedPutTheFirstInTheRuleAndTheOthersInPlaceOfTheEarlierOnes()
        {
            var presenter = DomainProvider.ResolvePresenter<CheckSumsEditorPresenter>(m_db.DataSource);
            presenter.Open(RecordingView.Create<ICheckSumsEditorView>(out var calls), new CheckSumsEditorModel { DataSource = m_db.DataSource }, null);
            // The rule row starts empty. selectedRowCodes holds 11000/000 from an earlier pick,
            // which the new pick must drop.
            var data = new DataSet();
            var rule = data.Tables.Add("tabRule");
            rule.Columns.Add("LINK_DICTION_ROW_SIDEWALL", typeof(int));
            rule.Columns.Add("CODE_SIDEWALL", typeof(string));
            rule.Rows.Add(null, null);
            var extra = data.Tables.Add("selectedRowCodes");
            extra.Columns.Add("LINK_DICTION_ROW_SIDEWALL", typeof(int));
            extra.Columns.Add("CODE_SIDEWALL", typeof(string));
            extra.Rows.Add(11000, "000");
            var picked = new DictionaryList
            {
                new Dictionary<string, object> { ["LINK_DICTION_ROW"] = 11011, ["CODE"] = "010" },
                new Dictionary<string, object> { ["LINK_DICTION_ROW"] = 11012, ["CODE"] = "020" },
                new Dictionary<string, object> { ["LINK_DICTION_ROW"] = 11013, ["CODE"] = "030" }
            };

            // Of the three rows picked, the first fills the rule row and the other two replace the
            // earlier extra rows.
            presenter.OnValuesSelected(calls, picked, new BaseSelectModifyingContext { RelationID = "DICTIONARY_TABLE_ROWS", Current = data });

            Assert.Equal(new object[] { 11011, "010" }, rule.Rows[0].ItemArray);
            // 11000/000 is gone, and 11012/020 and 11013/030 remain in pick order.
            Assert.Equal(new[] { "11012|020", "11013|030" }, extra.Rows.Cast<DataRow>().Select(r => r[0] + "|" + r[1]));
        }

        [Fact]
        public void CheckSumsEditor_OneSidewallRowPickedClearsTheOthersPickedBefore()
        {
            var presenter = DomainProvider.ResolvePresenter<CheckSumsEditorPresenter>(m_db.DataSource);
            presenter.Open(RecordingView.Create<ICheckSumsEditorView>(out var calls), new CheckSumsEditorModel { DataSource = m_db.DataSource }, null);
            var data = new DataSet();
            var rule = data.Tables.Add("tabRule");
            rule.Columns.Add("LINK_DICTION_ROW_SIDEWALL", typeof(int));
            rule.Columns.Add("CODE_SIDEWALL", typeof(string));
            rule.Rows.Add(null, null);
            var extra = data.Tables.Add("selectedRowCodes");
            extra.Columns.Add("LINK_DICTION_ROW_SIDEWALL", typeof(int));
            extra.Columns.Add("CODE_SIDEWALL", typeof(string));
            // An extra row left by an earlier pick, which a single pick must remove.
            extra.Rows.Add(11012, "020");

            presenter.OnValuesSelected(calls, new DictionaryList { new Dictionary<string, object> { ["LINK_DICTION_ROW"] = 11011, ["CODE"] = "010" } },
                new BaseSelectModifyingContext { RelationID = "DICTIONARY_TABLE_ROWS", Current = data });

            // The single pick fills the rule row, and no extra row remains.
            Assert.Equal(new object[] { 11011, "010" }, rule.Rows[0].ItemArray);
            Assert.Empty(extra.Rows);
        }

        [Fact]
        public async Task CheckSumsEditor2_PickingAFormGivesTheViewItsTablesAndAttributes()
        {
            await LoadAsync("report_svod_settings.sql");
            // Form 31 has attribute 41 and table 3101; form 32 has attribute 43 and table 3201,
            // which must not reach the view.
            await m_db.ExecuteAsync(@"delete from dbo.report_form_attribute; delete from dbo.report_form_table;
                insert into dbo.report_form_attribute values (31, 41), (32, 43);
                insert into dbo.report_form_table (link_table, link_form, code, name) values (3101, 31, '1', 'Доходы'), (3201, 32, '1', 'Касса')");
            SynchronizationContext.SetSynchronizationContext(null);
            var presenter = DomainProvider.ResolvePresenter<CheckSumsEditor2Presenter>(m_db.DataSource);
            presenter.Open(RecordingView.Create<ICheckSumsEditor2View>(out var calls), new CheckSumsEditor2Model { DataSource = m_db.DataSource }, null);
            var picked = new DictionaryList { new Dictionary<string, object> { ["LINK_FORM"] = 31, ["CODE"] = "F0503117" } };

            // With RelationID link_form and no Current, the presenter looks up what belongs to
            // form 31.
            presenter.OnValuesSelected(calls, picked, new BaseSelectModifyingContext { RelationID = "link_form" });

            // The view's OnValuesSelected call must carry the picked list itself as its second
            // argument and the form's data as its fourth.
            var shown = Assert.Single(calls.Calls, c => c.Name == "OnValuesSelected").Args;
            Assert.Same(picked, shown[1]);
            var info = (DataSet)shown[3];
            // Only table 3101 of form 31 is given; 3201 of form 32 is not.
            Assert.Equal(new[] { "Доходы" }, info.Tables["FORM_TABLES"].Rows.Cast<DataRow>().Select(r => (string)r["name"]));
            Assert.Equal(new[] { 41 }, info.Tables["FORM_ATTRIBUTES"].Rows.Cast<DataRow>().Select(r => (int)r["link_attribute"]));
        }

        [Fact]
        public void CheckSumsReplace_TheFormAndOrganisationPickedAreWrittenIntoTheReplacement()
        {
            var presenter = DomainProvider.ResolvePresenter<CheckSumsReplacePresenter>(m_db.DataSource);
            presenter.Open(RecordingView.Create<ICheckSumsReplaceView>(out var calls), new CheckSumsReplaceModel { DataSource = m_db.DataSource }, null);
            var replacement = new DataTable();
            foreach (var column in new[] { "LINK_FORM_TO", "CODE_TO", "END_DATE_TO", "LINK_ORGANIZATION", "ORGANIZATION_NAME_SHORT" })
                replacement.Columns.Add(column, typeof(object));
            // A single empty replacement row is filled by the two picks below, one for the form
            // and one for the organisation.
            var row = replacement.Rows.Add();

            // LINK_FORM comes in as the string 32, and END_DATE fills END_DATE_TO.
            presenter.OnValuesSelected(calls, new DictionaryList { new Dictionary<string, object> { ["LINK_FORM"] = "32", ["CODE"] = "F0503127", ["END_DATE"] = new DateTime(2026, 12, 31) } },
                new BaseSelectModifyingContext { RelationID = "DICTIONARY_FORMS", Current = row });
            // LINK_ORGANIZATION comes in as the long 501L, and NAME_SHORT fills
            // ORGANIZATION_NAME_SHORT.
            presenter.OnValuesSelected(calls, new DictionaryList { new Dictionary<string, object> { ["LINK_ORGANIZATION"] = 501L, ["NAME_SHORT"] = "Школа № 1" } },
                new BaseSelectModifyingContext { RelationID = "DICTIONARY_UCHR", Current = row });

            // Elements are compared with Equals, where the int 32 differs from the string 32 and
            // the int 501 from the long 501L. So the expected ints hold only if both links were
            // converted to int when written.
            Assert.Equal(new object[] { 32, "F0503127", new DateTime(2026, 12, 31), 501, "Школа № 1" }, row.ItemArray);
        }

        /// <summary>The checking list of 2026 quarter 1 (type 2): report 9012 (task 901, form 31) in work.</summary>
        async Task<(ReportTaskListCheckPresenter Presenter, RecordingView Calls)> OpenCheckListAsync()
        {
            await LoadAsync("unidict.sql", "base_dictionary.sql", "planner.sql", "route_agreement.sql", "report_task_list.sql", "report_svod_settings.sql", "load_data.sql",
                "saved_form_batch_export.sql", "saved_form_status_kind.sql", "saved_form_status_save.sql");
            // Report 9012 is the only saved form: active, quarter 1 of 2026, status 2.
            await m_db.ExecuteAsync(@"delete from dbo.saved_form;
                insert into dbo.saved_form (link_saved_form, link_task, link_form, form_code, ""year"", period_type, period_number, link_saved_form_status, is_active) values
                    (9012, 901, 31, 'F0503117', 2026, 2, 1, 2, true)");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new ReportTaskListIdentifier { Periods = new List<Period> { new Period(2, 1, 2026) } };
            // The check-list model is built before the presenter opens on it, as with the task
            // list.
            var model = new ModelProvider<ReportTaskListCheckModel>(() => new ReportTaskListCheckModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            model.Build(null);
            var presenter = DomainProvider.ResolvePresenter<ReportTaskListCheckPresenter>(m_db.DataSource, identifier);
            presenter.Open(RecordingView.Create<IReportTaskListCheckView>(out var calls), model, null);
            // Anything opened while the list was opening is forgotten, so the tests' Assert.Single
            // sees only what their operation opens.
            m_opened.Clear();
            return (presenter, calls);
        }

        [Fact]
        public async Task CheckList_EditWithAStatusChangeSendsTheReportToCheckingAndOpensIt()
        {
            var (_, calls) = await OpenCheckListAsync();

            // EDIT on report 9012 with CHANGE_STATUS set both changes its status and opens it.
            calls.Raise("ExecuteOperation", new SavedFormsOperationEventArgs
            {
                OperationCode = "EDIT",
                SavedForms = new List<SavedFormOpenInfo> { new SavedFormOpenInfo { SavedFormLink = 9012, DataSource = m_db.DataSource } },
                Additional = new Dictionary<string, object> { ["CHANGE_STATUS"] = true }
            });

            Assert.Empty(m_box.Shown);
            // the status of the kind "checking" (3, SENDED) is saved, then the report's screen is opened
            Assert.Equal(new[] { "3" }, await m_db.QueryAsync("select link_saved_form_status from dbo.saved_form where link_saved_form = 9012"));
            // The report screen opened must be for saved form 9012.
            var report = Assert.IsType<ReportPresenter2>(Assert.Single(m_opened));
            Assert.Equal(9012, ((Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm.ReportIdentifier2)report.Identifier).SavedFormLink);
        }

        [Fact]
        public async Task CheckList_SetStatusesOfReportsNotCreatedYetWarnsAndChangesNothing()
        {
            var (_, calls) = await OpenCheckListAsync();

            // The link -1 with only a task link stands for a report not yet created.
            calls.Raise("ExecuteOperation", new SavedFormsOperationEventArgs
            {
                OperationCode = "SET_STATUSES",
                SavedForms = new List<SavedFormOpenInfo> { new SavedFormOpenInfo { SavedFormLink = -1, TaskLink = 903, DataSource = m_db.DataSource } },
                Additional = new Dictionary<string, object> { ["LINK_SAVED_FORM_STATUS"] = 4 }
            });

            // Exactly one warning is shown. Its text is the fixed phrase followed by the model's
            // MSG_NOT_CREATED_SAVED_FORM.
            Assert.Equal(new[] { ("Внимание", "Смена статуса недоступна для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM) }, m_box.Shown);
            // The only saved form keeps status 2, so the requested status 4 was not applied.
            Assert.Equal(new[] { "2" }, await m_db.QueryAsync("select link_saved_form_status from dbo.saved_form"));
            // The view is not asked to unbind its data, since nothing changed.
            Assert.DoesNotContain(calls.Calls, c => c.Name == "UnBindData");
        }

        [Fact]
        public async Task DocumentsForSign_TheListTheSignCheckOpensShowsTheReportsWaitingToBeSigned()
        {
            // form 31 is of a signature scheme: its active version 9012 waits; 9011 (not active), 9021 (signed) and 9031 (form 32) do not
            await LoadAsync("base_dictionary.sql", "report_task_list.sql", "eds_schema.sql");
            // Schema 3101 is linked to form 31 only, which makes form 31 a form that waits for
            // signing.
            await m_db.ExecuteAsync(@"delete from dbo.saved_form; delete from dbo.eds_schema;
                insert into dbo.eds_schema values (3101, 'Схема'); insert into dbo.eds_schema_form values (3101, 31);
                insert into dbo.saved_form (link_saved_form, link_task, link_form, form_code, ""year"", is_active, is_signed) values
                    (9011, 901, 31, 'F0503117', 2026, false, false), (9012, 901, 31, 'F0503117', 2026, true, false),
                    (9021, 902, 31, 'F0503117', 2026, true, true), (9031, 903, 32, 'F0503127', 2026, true, false)");
            SynchronizationContext.SetSynchronizationContext(null);

            // The sign-check task must open a single DocumentsForSignPresenter.
            await Allabex.Svod.DomainPresenters.Tasks.NavigatorTasks.OpenDocumentsForSignAsync(m_db.DataSource, default);
            var presenter = Assert.IsType<DocumentsForSignPresenter>(Assert.Single(m_opened));
            // The model is resolved on the presenter's own identifier and built before the view is
            // opened on it.
            var model = new ModelProvider<DocumentsForSignModel>(() => new DocumentsForSignModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, presenter.Identifier);
            model.Build(null);
            presenter.Open(RecordingView.Create<IDocumentsForSignView>(out var calls), model, null);

            Assert.Contains(calls.Calls, c => c.Name == "ShowView");
            // Of the four versions, only 9012 is listed.
            Assert.Equal(new[] { 9012 }, model.Versions.Rows.Cast<DataRow>().Select(r => (int)r["link_saved_form"]));
        }
    }
}
