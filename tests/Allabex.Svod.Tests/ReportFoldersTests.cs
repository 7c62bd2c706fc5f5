/*
 * Exercises several report screens against rows each test writes: the task list, navigation, the
 * batch import and export settings, and the workplace settings. Checks are made on the database,
 * on calls recorded by views, on models, on m_box.Shown and on the presenters listed in m_opened,
 * since the base is built with keepsOpened set. OpenListAsync seeds three saved forms over two
 * tasks in a chosen status and opens the task list, so version commands, copies and consolidation
 * can be raised as ExecuteOperation events. OpenNavigationAsync seeds two budget-tree versions and
 * a user with access to one budget and a permit on one of two forms. It then signs that user in
 * and opens the navigation.
 */
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainModels.SvodArm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.SvodArm;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.SvodArm;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.Views.ViewStates.Selection;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Svod.Views.UI.SvodArm;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// Jobs of 031's report folders (Report/, SvodArm/): the report list's commands on the versions
    /// of reports, the copy and the consolidation of a report, and the head's workplace setting, over 031/sql.
    /// </summary>
    [Collection("ChooseBox")]
    public class ReportFoldersTests(SvodDatabase db) : SvodScreens(db, keepsOpened: true)
    {
        /// <summary>
        /// The report list of 2026 quarter 1 over task 901 (9011 not active, 9012 active, both writable) and task 902 of
        /// quarter 2, each report in the status <paramref name="status"/>.
        /// </summary>
        async Task<RecordingView> OpenListAsync(int status = 2)
        {
            // The scripts are loaded first, then every saved_form row is replaced, so only the
            // three rows below exist.
            await LoadAsync("base_dictionary.sql", "report_task_list.sql", "saved_form_batch_export.sql", "saved_form_status_kind.sql");
            // 9011 and 9012 share task 901 and the same period, with 9011 inactive and 9012
            // active. 9021 is task 902 in the second period. The status is interpolated into every
            // row, so a test can vary it.
            await m_db.ExecuteAsync($@"delete from dbo.saved_form;
                insert into dbo.saved_form (link_saved_form, link_task, link_form, form_code, ""year"", period_type, period_number, is_active, is_write, link_saved_form_status) values
                    (9011, 901, 31, 'F0503117', 2026, 2, 1, false, true, {status}), (9012, 901, 31, 'F0503117', 2026, 2, 1, true, true, {status}),
                    (9021, 902, 31, 'F0503117', 2026, 2, 2, true, true, {status})");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new ReportTaskListIdentifier { Periods = new List<Period> { new Period(2, 1, 2026) } };
            // The model is resolved from the identifier and built with Build(null) before it is
            // handed to the presenter's Open.
            var model = new ModelProvider<ReportTaskListModel>(() => new ReportTaskListModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            model.Build(null);
            DomainProvider.ResolvePresenter<ReportTaskListPresenter>(m_db.DataSource, identifier).Open(RecordingView.Create<IReportTaskListView>(out var calls), model, null);
            return calls;
        }

        /// <summary>
        /// Every operation targets one saved form under task 901, whatever form link is passed.
        /// </summary>
        static SavedFormsOperationEventArgs Operation(string code, int savedFormLink) => new()
        {
            OperationCode = code,
            SavedForms = new List<SavedFormOpenInfo> { new SavedFormOpenInfo { SavedFormLink = savedFormLink, TaskLink = 901 } }
        };

        /// <summary>
        /// Expected strings list the remaining forms as "link:is_active", ordered by link. Deleting
        /// the inactive versions of 9012's task removes 9011, and deleting all versions removes
        /// both 9011 and 9012. Restoring 9011 makes it active and 9012 inactive. 9021 of task 902
        /// stays in every case.
        /// </summary>
        [Theory]
        [InlineData("DELETE_NOT_ACTIVE_VERSIONS", 9012, "9012:true,9021:true")]
        [InlineData("DELETE_ALL_VERSIONS", 9012, "9021:true")]
        [InlineData("RESTORE_VERSIONS", 9011, "9011:true,9012:false,9021:true")]
        public async Task TaskList_VersionCommandsChangeTheVersionsOfTheTaskOfTheReportPicked(string code, int picked, string expected)
        {
            var calls = await OpenListAsync();

            calls.Raise("ExecuteOperation", Operation(code, picked));

            Assert.Empty(m_box.Shown);
            Assert.Equal(expected, string.Join(",", await m_db.QueryAsync("select link_saved_form || ':' || is_active from dbo.saved_form order by 1")));
        }

        [Fact]
        public async Task TaskList_CopyReportOpensTheScreenOfANewReportCopyingThePickedOne()
        {
            var calls = await OpenListAsync();

            // The copy command must open exactly one screen and show no message.
            calls.Raise("ExecuteOperation", Operation("COPY_REPORT", 9012));

            Assert.Empty(m_box.Shown);
            var report = Assert.IsType<ReportPresenter2>(Assert.Single(m_opened));
            var identifier = (ReportIdentifier2)report.Identifier;
            // The new report's identifier carries CopyLink 9012 and a negative SavedFormLink for
            // the new report.
            Assert.Equal(9012, identifier.CopyLink);
            Assert.True(identifier.SavedFormLink < 0);
            // The frame caption is built from the form code of the picked report.
            Assert.Equal("Форма: F0503117", ((FrameContext)report.ViewContext).FrameInfo.Text);
        }

        [Theory]
        [InlineData(2, true)]
        [InlineData(3, false)]
        public async Task TaskList_ResvodOfAReportInAnEditedStatusOpensTheProtocolOfTheConsolidationOfItsPeriod(int status, bool opens)
        {
            var calls = await OpenListAsync(status);

            calls.Raise("ExecuteOperation", Operation("RESVOD", 9012));

            if (!opens)
            {
                Assert.Equal(new[] { ("Внимание", "Нет прав на свод") }, m_box.Shown);
                Assert.Empty(m_opened);
                return;
            }
            Assert.Empty(m_box.Shown);
            var svod = Assert.IsType<SavedFormSvodPresenter>(Assert.Single(m_opened));
            var context = ((SavedFormSvodIdentifier)svod.Identifier).CalculationContext;
            // The context takes the picked form's link, and its year, period type and number as
            // seeded for 9012, and asks for an overwrite.
            Assert.Equal("9012|2026|2|1|True", $"{context.SavedFormLink}|{context.Year}|{context.PeriodType}|{context.PeriodNumber}|{context.Overwrite}");
            Assert.Equal("Протокол свода", ((FrameContext)svod.ViewContext).FrameInfo.Text);
        }

        /// <summary>
        /// The navigation of the reports open for the user 4501 over the budget tree (version 801 from 2026-01-01, 802 from
        /// 2026-03-01 with the school under the budget) and the group of forms 71 with the forms 31 (his right) and 32 (none).
        /// </summary>
        async Task<RecordingView> OpenNavigationAsync()
        {
            await LoadAsync("base_dictionary.sql", "org_rubp.sql", "org_egrul.sql", "user_admin.sql", "budget_tree.sql", "report_navigation.sql", "report_forms.sql", "form_groups.sql");
            // Each table the navigation reads is emptied before inserting, so script rows cannot
            // leak in. Version 801 holds only the budget root, and 802 adds organisation 301 under
            // it. The user row's login is session_user, tying user 4501 to the connection's own
            // login. 4501 has a permit on form 31 for budget 1 and organisation 301, and form 32
            // has none.
            await m_db.ExecuteAsync(@"delete from dbo.budget_hierarchy; delete from dbo.budget_tree_history; delete from dbo.budget; delete from dbo.organization;
                delete from dbo.svod_user_org_access; delete from dbo.svod_user; delete from dbo.report_form; delete from dbo.report_group; delete from dbo.svod_user_form_access;
                insert into dbo.budget (link_budget, code, name) values (1, '01', 'Областной бюджет');
                insert into dbo.organization (link_organization, code, name) values (301, '301', 'Школа');
                insert into dbo.budget_tree_history (link_history, date) values (801, '2026-01-01'), (802, '2026-03-01');
                insert into dbo.budget_hierarchy (link_budget_hierarchy, link_history, link_parent, ""order"", type, link_budget, link_organization) values
                    (8101, 801, null, 0, 0, 1, null), (8201, 802, null, 0, 0, 1, null), (8202, 802, 8201, 0, 1, 1, 301);
                insert into dbo.svod_user (link, login) values (4501, session_user);
                insert into dbo.svod_user_org_access (link_user, link_budget) values (4501, 1);
                insert into dbo.report_form (link_form, form_code, name) values (31, 'F0503117', 'Отчет об исполнении'), (32, 'F0503127', 'Отчет о кассе');
                insert into dbo.report_group (link_group, code, name) values (71, 'Г1', 'Годовая');
                insert into dbo.report_group_form values (71, 31), (71, 32);
                insert into dbo.svod_user_form_access (link_user, link_budget, link_organization, link_form, is_permit) values (4501, 1, 301, 31, true)");
            SynchronizationContext.SetSynchronizationContext(null);
            // signed in as the user 4501 (the connection's user)
            SvodApplication.CurrentUser = new SvodCurrentUser();
            m_db.DataSource.ConnectionSettings.UserLink = 4501;
            // The user link and CurrentUser are both set before the navigation instance is taken
            // for task mode.
            var navigation = ReportNavigationPresenter.GetInstance(m_db.DataSource, ReportNavigationMode.Task);
            var navigationModel = new ReportNavigationModel { DataSource = m_db.DataSource };
            navigationModel.ModifyOutcomeIdentifier(navigation.Identifier);
            navigation.Open(RecordingView.Create<IReportNavigationView>(out var calls), navigationModel, null);
            // the first build on opening ends at the end of the profile's period (087 DateUtils: the kinds of periods are shown in no part)
            m_box.Shown.Clear();
            return calls;
        }

        [Fact]
        public async Task Navigation_TheTreeOfBudgetsOfADayIsTheUsersNodesOfTheVersionInForceNamedAfterTheirBudgetAndOrganisation()
        {
            var calls = await OpenNavigationAsync();
            // The first day falls before version 802 starts and the second after it, so each load
            // should pick a different version.
            var february = new LoadBudgetTreeEventArgs { Date = new DateTime(2026, 2, 1) };
            var march = new LoadBudgetTreeEventArgs { Date = new DateTime(2026, 3, 15) };

            calls.Raise("LoadBudgetTree", february);
            calls.Raise("LoadBudgetTree", march);

            Assert.Empty(m_box.Shown);
            // Each node prints as "hierarchy link|budget code|organisation name:depth". The budget
            // root has no organisation, hence the empty name before the colon.
            Assert.Equal("8101|01|:0", string.Join(",", february.Tree.AllNodes.Select(n => $"{n.Data.BudgetHierarchyLink}|{n.Data.BudgetCode}|{n.Data.OrganizationName}:{n.Depth}")));
            Assert.Equal("8201|01|:0,8202|01|Школа:1", string.Join(",", march.Tree.AllNodes.Select(n => $"{n.Data.BudgetHierarchyLink}|{n.Data.BudgetCode}|{n.Data.OrganizationName}:{n.Depth}")));
        }

        [Fact]
        public async Task Navigation_TheTreeOfFormsShowsTheGroupsWithTheFormsTheUserHasARightOn()
        {
            var calls = await OpenNavigationAsync();

            // Both the forms tree and the budget history list are requested, and the last
            // AfterBuildView call carries them.
            calls.Raise("BuildView", new InitializeReportNavigationEventArgs { LoadFormsTree = true, LoadBudgetHistoryList = true });

            Assert.Empty(m_box.Shown);
            var built = calls.Calls.Last(c => c.Name == "AfterBuildView").Args;
            // Argument 1 is expected to have two rows, the count of budget_tree_history rows
            // seeded.
            Assert.Equal(2, ((DataTable)built[1]).Rows.Count);
            // Groups print by name at depth 0 and forms by code at depth 1. Form 32 is absent
            // because the user has no permit on it.
            Assert.Equal("Годовая:0,F0503117:1", string.Join(",", ((Allabex.Core.Tree.ITree<Allabex.Core.DomainObjects.Nodes.INavigationItem>)built[3]).AllNodes.Select(n => $"{(n.Depth == 0 ? n.Data.Name : n.Data.Code)}:{n.Depth}")));
        }

        [Fact]
        public async Task BatchImportSettings_LoadingTheStatusesGivesTheViewTheStatusesOfReportsByLink()
        {
            await LoadAsync("base_dictionary.sql", "report_task_list.sql", "saved_form_batch_export.sql", "saved_form_status_kind.sql");
            SynchronizationContext.SetSynchronizationContext(null);
            // the settings screen of the scheduled job Svod.BatchImportReports.Auto (BatchImportReportsPresentable)
            var presenter = DomainProvider.ResolvePresenter<BatchImportReportsSettingsPresenter>(m_db.DataSource);
            presenter.Open(RecordingView.Create<IBatchImportReportsSettingsView>(out var calls), new BatchImportReportsSettingsModel { DataSource = m_db.DataSource }, null);
            // LOAD_STATUSES is run as a background operation on the settings screen.
            var args = new ObjectGroupOperationEventArgs { OperationCode = OperationCodes.LOAD_STATUSES };

            calls.Raise("BackgroundOperation", args);

            Assert.Empty(m_box.Shown);
            // The same args object must come back once through AfterBackgroundOperation, and
            // AdditionalValue then holds a dictionary of status names keyed by status link.
            Assert.Same(args, Assert.Single(calls.Calls, c => c.Name == "AfterBackgroundOperation").Args[0]);
            var statuses = Assert.IsType<Dictionary<int, string>>(args.AdditionalValue);
            Assert.Equal("В работе", statuses[2]);
            Assert.Equal("Принят", statuses[4]);
        }

        [Fact]
        public async Task BatchExportSettings_AFormPickedOnceIsAddedWithTheExportFormatsItMayBeSentIn()
        {
            await LoadAsync("base_dictionary.sql", "report_task_list.sql", "saved_form_batch_export.sql");
            // Form 31 gets two formats: type 1 is enabled and given a code by the update, and type
            // 2 is disabled.
            await m_db.ExecuteAsync(@"delete from dbo.form_eod_format;
                insert into dbo.form_eod_format (link_form, type_format, name, is_disable) values (31, 1, 'Минфин', 0), (31, 2, 'Старый', 1);
                update dbo.form_eod_format set code = 'MINFIN' where type_format = 1");
            SynchronizationContext.SetSynchronizationContext(null);
            // the settings screen of the scheduled job of the batch export (BatchExportReportsPresentable)
            var presenter = DomainProvider.ResolvePresenter<BatchExportReportsSettingsPresenter>(m_db.DataSource);
            var model = new BatchExportReportsSettingsModel { DataSource = m_db.DataSource };
            presenter.Open(RecordingView.Create<IBatchExportReportsSettingsView>(out var calls), model, null);
            // a row of the form list (ReportStructDictionaryPresenter, REPORT_GENERATOR), picked twice
            var form = new DictionaryList { new SerializableDictionary<string> { ["LINK_FORM"] = 31, ["CODE"] = "F0503117", ["NAME"] = "Отчет об исполнении", ["PERIOD_TYPE"] = 2 } };

            // The same form row is picked twice through REPORT_GENERATOR, and the Forms table must
            // still end with one row.
            presenter.OnValuesSelected(calls, form, new BaseSelectModifyingContext { RelationID = "REPORT_GENERATOR" });
            presenter.OnValuesSelected(calls, form, new BaseSelectModifyingContext { RelationID = "REPORT_GENERATOR" });

            Assert.Empty(m_box.Shown);
            // the Ministry of Finance's format offered becomes the form's export format
            Assert.Equal("31|F0503117|Отчет об исполнении|Минфин", string.Join(",", model.Forms.Rows.Cast<DataRow>().Select(r => $"{r["LINK_FORM"]}|{r["CODE"]}|{r["NAME"]}|{r["EXPORT_FORMAT_STR"]}")));
            // the formats offered: those not disabled, and the application's own
            Assert.Equal(new[] { "1|MINFIN", "1|internal_format" }, model.ExportFormats["F0503117"].Rows.Cast<DataRow>().Select(r => $"{r["TYPE_FORMAT"]}|{r["CODE"]}"));
        }

        [Fact]
        public async Task BatchExportSettings_TheTreeOfTheLatestVersionMarksTheOrganisationsOfTheSetting()
        {
            await LoadAsync("base_dictionary.sql", "org_rubp.sql", "org_egrul.sql", "user_admin.sql", "budget_tree.sql");
            // Version 801 holds only the budget root. Version 802 holds the root and two
            // organisation nodes, 8202 for 301 and 8203 for 302.
            await m_db.ExecuteAsync(@"delete from dbo.budget_hierarchy; delete from dbo.budget_tree_history; delete from dbo.budget; delete from dbo.organization;
                insert into dbo.budget (link_budget, code, name) values (1, '01', 'Областной бюджет');
                insert into dbo.organization (link_organization, code, name) values (301, '301', 'Школа'), (302, '302', 'Больница');
                insert into dbo.budget_tree_history (link_history, date) values (801, '2026-01-01'), (802, '2026-03-01');
                insert into dbo.budget_hierarchy (link_budget_hierarchy, link_history, link_parent, ""order"", type, link_budget, link_organization) values
                    (8101, 801, null, 0, 0, 1, null), (8201, 802, null, 0, 0, 1, null), (8202, 802, 8201, 0, 1, 1, 301), (8203, 802, 8201, 1, 1, 1, 302)");
            SynchronizationContext.SetSynchronizationContext(null);
            SvodApplication.CurrentUser = new SvodCurrentUser { IsAdministrator = true };
            var presenter = DomainProvider.ResolvePresenter<BatchExportReportsSettingsPresenter>(m_db.DataSource);
            var model = new BatchExportReportsSettingsModel { DataSource = m_db.DataSource };
            // The setting already holds a BudgetTree row of 1 and 302, matching budget 1 and
            // organisation 302 of node 8203, so that node alone should come back checked.
            model.BudgetTree.Rows.Add(1, 302);
            presenter.Open(RecordingView.Create<IBatchExportReportsSettingsView>(out var calls), model, null);

            // The event names no version, so the latest one, 802, is loaded.
            calls.Raise("LoadBudgetHierarchyVersion", new LoadBudgetHierarchyVersionEventArgs());

            Assert.Empty(m_box.Shown);
            var loaded = Assert.Single(calls.Calls, c => c.Name == "AfterLoadBudgetTree").Args;
            // Argument 2 is the loaded version and argument 1 its nodes with CHECKED. Rows are
            // sorted before comparing, so node order does not matter.
            Assert.Equal(802, loaded[2]);
            Assert.Equal(new[] { "8201|False", "8202|False", "8203|True" },
                ((DataTable)loaded[1]).Rows.Cast<DataRow>().Select(r => $"{r["LINK_BUDGET_HIERARCHY"]}|{r["CHECKED"]}").OrderBy(x => x));
        }

        [Fact]
        public void SvodArm_ANewSettingTakesTheUsersGroupsAndSelectionsPickedOnce()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            // CreateSvodArm opens the settings screen itself. The test takes it as the single
            // opened presenter and reopens it on a recording view with a model resolved from its
            // identifier.
            SystemDictionsTasks.CreateSvodArm(m_db.DataSource);
            var presenter = Assert.IsType<SvodArmSettingsPresenter>(Assert.Single(m_opened));
            var identifier = (SvodArmSettingsIdentifier)presenter.Identifier;
            var model = new ModelProvider<SvodArmSettingsModel>(() => new SvodArmSettingsModel(new BaseModelDeps())).ResolveModel(m_db.DataSource, identifier);
            presenter.Open(RecordingView.Create<ISvodArmSettingsView>(out var calls), model, null);

            // The same user is picked twice through SVOD_USER_LIST, and only one row may result.
            var users = new DictionaryList { new SerializableDictionary<string> { ["LINK_USER"] = 501, ["SYS_ADM"] = true, ["LOGIN"] = "ivanov", ["NOTE"] = "", ["FIO"] = "Иванов" } };
            presenter.OnValuesSelected(calls, users, new BaseSelectModifyingContext { RelationID = "SVOD_USER_LIST" });
            presenter.OnValuesSelected(calls, users, new BaseSelectModifyingContext { RelationID = "SVOD_USER_LIST" });
            // A group is picked through SVOD_USER_GROUP_LIST and a selection through
            // SVOD_LIST_SELECTION, each once.
            presenter.OnValuesSelected(calls, new DictionaryList { new SerializableDictionary<string> { ["LINK_USER"] = 510, ["LOGIN"] = "buh", ["NOTE"] = "Бухгалтерия" } },
                new BaseSelectModifyingContext { RelationID = "SVOD_USER_GROUP_LIST" });
            presenter.OnValuesSelected(calls, new DictionaryList { new SerializableDictionary<string> { ["LINK_SELECT"] = 3601, ["NAME"] = "Долги", ["NOTE"] = "" } },
                new BaseSelectModifyingContext { RelationID = "SVOD_LIST_SELECTION" });

            Assert.Empty(m_box.Shown);
            // Both user rows carry the new setting's ArmLink. The type name differs between the
            // user flagged SYS_ADM and the group picked through the group list.
            Assert.Equal(new[] { $"{identifier.ArmLink}|501|администратор|ivanov", $"{identifier.ArmLink}|510|группа|buh" },
                model.Users.Rows.Cast<DataRow>().Select(r => $"{r["LINK_ARM"]}|{r["LINK_USER"]}|{r["TYPE_NAME"]}|{r["LOGIN"]}"));
            // The selection picked once leaves exactly one row with its link and name.
            Assert.Equal("3601|Долги", string.Join(",", model.Selections.Rows.Cast<DataRow>().Select(r => $"{r["LINK_SELECT"]}|{r["NAME"]}")));
        }
    }
}
