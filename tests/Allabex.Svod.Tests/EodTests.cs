/*
 * The budget and organisation tree editor and the batch export of saved reports are driven by
 * raising, on a recording view, the events a real view raises. The tests then check the calls made
 * back to the view, the model's tables and the database. LoadTreeAsync seeds the same two-version
 * tree for each tree test and clears the synchronization context. Open then builds a model with an
 * empty DataSet, opens the presenter on the view, and hands back the model and the recorded calls.
 * Organizations builds the table of organisations that a save event carries.
 */
using System.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainModels.EOD.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.ReportStruct;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.EOD.SavedForm;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The editor of the tree of organisations and budgets (031's BudgetHierarchyPresenter2) over budget_tree*.sql, and the
    /// batch export of saved reports (SavedFormBatchExportPresenter) over saved_form_batch_export.sql.
    /// </summary>
    [Collection("ChooseBox")]
    public class EodTests(SvodDatabase db) : SvodScreens(db)
    {
        /// <summary>The tree: version 801 (from 1 Jan 2026) with the budget 1 and its organisation 301 under it, version 802 (from 1 Mar 2026) with the budget alone.</summary>
        async Task LoadTreeAsync()
        {
            // The scripts are loaded first, then every table the tree reads is emptied, so only
            // the rows below exist.
            await LoadAsync("org_rubp.sql", "user_admin.sql", "budget_tree.sql", "budget_tree_organizations.sql");
            // "order" is quoted because it is an SQL keyword. In version 801, node 8102
            // (organisation 301) hangs under root 8101. In version 802, root 8201 stands alone.
            await m_db.ExecuteAsync(@"delete from dbo.budget_hierarchy; delete from dbo.budget_tree_history; delete from dbo.budget; delete from dbo.organization;
                delete from dbo.svod_user_org_access; delete from dbo.svod_user;
                insert into dbo.budget (link_budget, code, name) values (1, '01', 'Областной бюджет');
                insert into dbo.organization (link_organization, code, name, inn, kpp) values (301, '301', 'Школа', '7701000001', '770101001');
                insert into dbo.budget_tree_history (link_history, date) values (801, '2026-01-01'), (802, '2026-03-01');
                insert into dbo.budget_hierarchy (link_budget_hierarchy, link_history, link_parent, ""order"", type, link_budget, link_organization) values
                    (8101, 801, null, 0, 0, 1, null), (8102, 801, 8101, 0, 1, 1, 301), (8201, 802, null, 0, 0, 1, null)");
            // Cleared here so that every caller of LoadTreeAsync starts without a context.
            SynchronizationContext.SetSynchronizationContext(null);
        }

        BudgetHierarchyModel2 Open(out RecordingView calls)
        {
            // The Outcome gets an empty DataSet, which loading a version fills. Tests read the
            // nodes from its second table.
            var model = new BudgetHierarchyModel2 { DataSource = m_db.DataSource, Outcome = new BudgetHierarchyOutcome { Data = new DataSet() } };
            // The presenter is not returned, so tests reach it only through the view's events.
            var presenter = DomainProvider.ResolvePresenter<BudgetHierarchyPresenter2>(m_db.DataSource);
            var view = RecordingView.Create<IBudgetHierarchyView2>(out calls);
            presenter.Open(view, model, null);
            return model;
        }

        /// <summary>
        /// INN and KPP are left null in every row. In these tests a link of 0 marks an organisation
        /// not yet in the database, and 301 marks an existing one.
        /// </summary>
        static DataTable Organizations(params (int Link, string Code, string Name)[] rows)
        {
            var table = new DataTable();
            table.Columns.Add("LINK_ORGANIZATION", typeof(int));
            table.Columns.Add("CODE", typeof(string));
            table.Columns.Add("NAME", typeof(string));
            table.Columns.Add("INN", typeof(string));
            table.Columns.Add("KPP", typeof(string));
            foreach (var row in rows)
                table.Rows.Add(row.Link, row.Code, row.Name, null, null);
            return table;
        }

        /// <summary>
        /// Loading version 801 must read its two nodes and its organisation, and tell the view
        /// which version and date to show.
        /// </summary>
        [Fact]
        public async Task BudgetHierarchy_LoadingAVersionReadsItsNodesAndShowsIt()
        {
            await LoadTreeAsync();
            var model = Open(out var calls);
            var date = new DateTime(2026, 1, 15);

            calls.Raise("LoadBudgetHierarchyVersion", new LoadBudgetHierarchyVersionEventArgs { VersionLink = 801, Date = date });

            // Only the nodes of 801 are read: 8101 and 8102, not 8201 of version 802.
            Assert.Equal(new[] { "8101", "8102" }, model.Outcome.Data.Tables[1].Rows.Cast<DataRow>().Select(r => r["link_budget_hierarchy"].ToString()));
            // Node 8102 gives version 801 its one organisation link, 301.
            Assert.Equal(new List<int> { 301 }, model.GetOrganizationsLinks(801));
            var shown = Assert.Single(calls.Calls, c => c.Name == "AfterLoadVersion");
            // The view is told the version link and the very date the event carried.
            Assert.Equal(new object[] { 801, date }, shown.Args);
        }

        /// <summary>
        /// A version loaded once is shown again from the rows already read.
        /// </summary>
        [Fact]
        public async Task BudgetHierarchy_AVersionAlreadyReadIsShownWithoutReadingItAgain()
        {
            await LoadTreeAsync();
            var model = Open(out var calls);
            calls.Raise("LoadBudgetHierarchyVersion", new LoadBudgetHierarchyVersionEventArgs { VersionLink = 801, Date = new DateTime(2026, 1, 15) });
            // Node 8103 is added to version 801 in the database after the first load, so a second
            // read would show it.
            await m_db.ExecuteAsync("insert into dbo.budget_hierarchy (link_budget_hierarchy, link_history, link_parent, \"order\", type, link_budget) values (8103, 801, 8101, 1, 0, 1)");

            calls.Raise("LoadBudgetHierarchyVersion", new LoadBudgetHierarchyVersionEventArgs { VersionLink = 801, Date = new DateTime(2026, 2, 1) });

            // the rows read the first time, neither doubled nor joined by the node added since
            Assert.Equal(new[] { "8101", "8102" }, model.Outcome.Data.Tables[1].Rows.Cast<DataRow>().Select(r => r["link_budget_hierarchy"].ToString()));
            // The view is still told to show the version on each of the two loads.
            Assert.Equal(2, calls.Calls.Count(c => c.Name == "AfterLoadVersion"));
        }

        /// <summary>
        /// Organisation 301 is renamed and organisation 302 added in one save, and the view gets a
        /// result with no error.
        /// </summary>
        [Fact]
        public async Task BudgetHierarchy_SavingOrganizationsUpdatesAndAddsThemAndTellsTheView()
        {
            await LoadTreeAsync();
            Open(out var calls);

            // The row with link 301 updates that organisation. The row with link 0 and code 302 is
            // inserted.
            calls.Raise("SaveOrganizations", new SaveOrganizationEventArgs { Rows = Organizations((301, "301", "Школа №1"), (0, "302", "Детский сад")), Description = "правка" });

            Assert.Equal(new[] { "301|Школа №1", "302|Детский сад" }, await m_db.QueryAsync("select code || '|' || name from dbo.organization order by code"));
            var result = (SvodSaveResult)Assert.Single(calls.Calls, c => c.Name == "OnOutcomeSaved").Args[0];
            // ErrorID 0 is the result OnOutcomeSaved receives when the save goes through.
            Assert.Equal(0, result.ErrorID);
        }

        /// <summary>
        /// A new organisation with a null code is refused. Nothing is inserted, and the result
        /// carries error 1 and a message naming the organisation.
        /// </summary>
        [Fact]
        public async Task BudgetHierarchy_ANewOrganizationWithoutACodeIsNotAddedAndTheSaveFails()
        {
            await LoadTreeAsync();
            Open(out var calls);

            calls.Raise("SaveOrganizations", new SaveOrganizationEventArgs { Rows = Organizations((0, null, "Без кода")), Description = "правка" });

            // Only the seeded organisation 301 remains.
            Assert.Equal(new[] { "301" }, await m_db.QueryAsync("select code from dbo.organization order by code"));
            var result = (SvodSaveResult)Assert.Single(calls.Calls, c => c.Name == "OnOutcomeSaved").Args[0];
            Assert.Equal(1, result.ErrorID);
            // The message sits in the first column of ReportOutputTable, possibly among other
            // lines.
            Assert.Contains("Не указан код организации Без кода", result.ReportOutputTable.Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        }

        /// <summary>
        /// Users with rights on organisation node 8102 are listed by login. The view is given the
        /// table and its title.
        /// </summary>
        [Fact]
        public async Task BudgetHierarchy_UsersListShowsTheUsersWithRightsOnTheNodes()
        {
            await LoadTreeAsync();
            // User 501 has rights on budget 1 with organisation 301, and user 502 on budget 1 with
            // no organisation. Both must be listed for node 8102.
            await m_db.ExecuteAsync(@"insert into dbo.svod_user (link, login, name) values (501, 'ivanov', 'Иванов'), (502, 'petrov', 'Петров');
                insert into dbo.svod_user_org_access (link_user, link_budget, link_organization) values (501, 1, 301), (502, 1, null)");
            Open(out var calls);

            calls.Raise("OpenUsersList", new OpenUsersListEventArgs { Date = new DateTime(2026, 1, 15), TreeLinks = new List<int> { 8102 }, VersionLink = 801 });

            var shown = Assert.Single(calls.Calls, c => c.Name == "ShowTable");
            Assert.Equal(new[] { "ivanov", "petrov" }, ((DataTable)shown.Args[0]).Rows.Cast<DataRow>().Select(r => r["login"].ToString()));
            // The third argument of ShowTable is the title.
            Assert.Equal("Пользователи организации", shown.Args[2]);
        }
    

        /// <summary>
        /// Loading export information for form 31 reads its export format and its print template.
        /// GetTemplate then finds the template file by print form link.
        /// </summary>
        [Fact]
        public async Task BatchExport_LoadingInformationReadsTheFormatsAndTemplatesOfTheForms()
        {
            await LoadAsync("base_dictionary.sql", "report_task_list.sql", "saved_form_batch_export.sql");
            // Form 32 also has a format, which must not appear, since only form 31 is asked for.
            await m_db.ExecuteAsync(@"delete from dbo.form_eod_format; delete from dbo.form_print_template;
                insert into dbo.form_eod_format (link_form, type_format, name) values (31, 2, 'Текстовый'), (32, 5, 'XML');
                insert into dbo.form_print_template (link_form, link_print_form, name, template_name) values (31, 7, 'Печатная', 'f31.xlsx')");
            SynchronizationContext.SetSynchronizationContext(null);
            var model = new SavedFormBatchExportModel { DataSource = m_db.DataSource, DataSourcesMap = new SvodDataSourcesMap() };
            // The map holds the test database under key 1, the same 1 that FormInfo(1, 31)
            // carries.
            model.DataSourcesMap.AllDataSources = new Allabex.Utilities.Serialization.SerializableDictionary<int, Allabex.Core.Data.DataSource> { { 1, m_db.DataSource } };
            var presenter = DomainProvider.ResolvePresenter<SavedFormBatchExportPresenter>(m_db.DataSource);
            var view = RecordingView.Create<ISavedFormBatchExportView>(out var calls);
            presenter.Open(view, model, null);

            calls.Raise("LoadBatchExportInformation", new LoadBatchExportInformationEventArgs { Forms = new List<FormInfo> { new FormInfo(1, 31) } });

            // EOD formats come before print templates. LINK holds the format type or the print
            // form link.
            Assert.Equal(new[] { "EOD|2|Текстовый", "PRINT|7|Печатная" },
                model.FormsInfo.Rows.Cast<DataRow>().Select(r => r["KIND"] + "|" + r["LINK"] + "|" + r["NAME"]));
            // The template name is found for form 31 and print form 7.
            Assert.Equal("f31.xlsx", model.GetTemplate(new FormInfo(1, 31), 7));
            Assert.Contains(calls.Calls, c => c.Name == "AfterLoadBatchExportInformation");
        }
    }
}
