/*
 * Tests that run the menu tasks of 031 as the menu calls them, over the test database. Some tests
 * call a task's static method directly. One test registers UserAdmTasks with TaskProvider and
 * executes a task by its id with named arguments. Views are RecordingView proxies, and
 * CheckedRowsView answers the one call for the rows the user checked. The assertions read the
 * recorded view calls, m_box.Shown, the database, and the presenters the base class keeps when
 * tasks open screens.
 */
using System.Data;
using System.Reflection;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Tasks;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.SystemJournal;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.SystemJournal;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.ViewStates;
using Npgsql;
using Xunit;
using SvodTasks = Allabex.Svod.DomainPresenters.Tasks.Tasks;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// More menu commands of 031 (Tasks/Tasks.cs, UserAdmTasks.cs, SystemDictionsTasks.cs, MainMenuTasks.cs), as the menu
    /// calls them, over 031/sql.
    /// </summary>
    [Collection("ChooseBox")]
    public class MoreTasksTests : SvodScreens
    {
        /// <summary>
        /// keepsOpened: true is passed to the base; the OpenSystemJournal test reads the presenter
        /// the task opened from m_opened.
        /// </summary>
        public MoreTasksTests(SvodDatabase db) : base(db, keepsOpened: true)
        {
        }

        /// <summary>A list's view whose checked rows give <see cref="Checked"/> (the user's check marks).</summary>
        public class CheckedRowsView : RecordingView
        {
            public List<object> Checked = new();

            /// <summary>
            /// Calls base.Invoke first, so every call, including GetValuesFromCheckedRows, is still
            /// recorded with its arguments. Only that call's result is replaced with the Checked
            /// list.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
            {
                var result = base.Invoke(method, args);
                return method.Name == "GetValuesFromCheckedRows" ? Checked : result;
            }
        }

        /// <summary>
        /// Builds the task description from key and value pairs; ToDictionary throws if the same
        /// key is given twice.
        /// </summary>
        static SvodTaskDescription Description(string name, params (string Key, string Value)[] parameters) =>
            new SvodTaskDescription { TaskName = name, Parameters = parameters.ToDictionary(p => p.Key, p => p.Value) };

        /// <summary>A view of the tree of organisations and budgets, showing what the data base gives.</summary>
        IBaseSvodView TreeView(out RecordingView calls)
        {
            // Recording proxies for both the view and its outcome.
            var view = RecordingView.Create<IBaseSvodView>(out calls);
            var outcome = RecordingView.Create<IOutcomeInfo>(out _);
            // The outcome's DataSource is the test database, which is the only data source given
            // to the tasks that take just this view.
            outcome.DataSource = m_db.DataSource;
            view.OutcomeInfo = outcome;
            return view;
        }

        [Fact]
        public async Task DeleteFromConnectionPool_EndsTheSessionsOfTheLoginsCheckedAndShowsThePoolAgain()
        {
            await LoadAsync("base_dictionary.sql", "kill_user.sql");
            // A login unique to this run, so the task ends only sessions opened by this test.
            var login = "cycle_pool_" + Guid.NewGuid().ToString("N").Substring(0, 12);
            await m_db.ExecuteAsync($"create role {login} login password 'cycle'");
            try
            {
                var settings = m_db.DataSource.ConnectionSettings;
                // Pooling=false keeps this connection a session of its own; the test expects the
                // task to end it.
                await using var session = new NpgsqlConnection($"Host={settings.Server};Username={login};Password=cycle;Database={settings.DataBase};Pooling=false");
                await session.OpenAsync();
                SynchronizationContext.SetSynchronizationContext(null);
                var identifier = new BaseDictionaryIdentifier();
                var model = new ModelProvider<BaseDictionaryModel>(() => new BaseDictionaryModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "ID_DICTIONARY_POOL_USERS", identifier);
                model.Build(null);
                var presenter = DomainProvider.ResolvePresenter<BaseDictionaryPresenter>(m_db.DataSource, "ID_DICTIONARY_POOL_USERS", identifier);
                var view = DispatchProxy.Create<IBaseDictionaryView, CheckedRowsView>();
                // DispatchProxy.Create returns the CheckedRowsView instance itself, so the same
                // object is the view and the record of its calls.
                var calls = (CheckedRowsView)(object)view;
                calls.Checked.Add(login);
                presenter.Open(view, model, null);
                // Calls made while opening are cleared, so the assertions below see only the calls
                // made by the task.
                calls.Calls.Clear();
                // as the menu of the pool runs it: by its id, with the named arguments of the screen
                TaskProvider.RegisterTasks(typeof(UserAdmTasks));

                // Looked up by the id the menu uses; the FIELD parameter names the column whose
                // checked values are the logins to end.
                TaskProvider.Tasks["Svod.DeleteFromConnectionPool"].Execute(new Dictionary<string, object>
                {
                    ["presenter"] = presenter,
                    ["dataSource"] = m_db.DataSource,
                    ["tasks"] = Description("Svod.DeleteFromConnectionPool", ("FIELD", "USENAME"))
                });

                // The checked rows are asked for once, by the column named in FIELD.
                Assert.Equal("USENAME", Assert.Single(calls.Calls, c => c.Name == "GetValuesFromCheckedRows").Args[0]);
                // The session was ended by the server, so a query on it must fail.
                await using (var command = new NpgsqlCommand("select 1", session))
                    await Assert.ThrowsAnyAsync<Exception>(() => command.ExecuteScalarAsync());
                Assert.Empty(m_box.Shown);
                Assert.Contains(calls.Calls, c => c.Name == "RefreshView");
            }
            finally
            {
                // Runs even when an assertion fails, so the login does not remain in the server.
                await m_db.ExecuteAsync($"drop role if exists {login}");
            }
        }

        [Fact]
        public async Task ShowBudgetTreeNodeHistory_ShowsTheVersionsOfTheOrganizationAsAProtocol()
        {
            await LoadAsync("org_rubp.sql", "org_egrul.sql", "dict_users.sql", "org_requisites.sql", "tasks_load.sql");
            // Organisation 1701 has two versions: the old one from 2024-01-01 to 2025-01-01, and
            // the current one from 2025-01-01 with no end date.
            await m_db.ExecuteAsync(@"delete from dbo.organization_history; delete from dbo.organization;
                insert into dbo.organization (link_organization, code, name) values (1701, '017', 'Школа 17');
                insert into dbo.organization_history (link_organization, date_begin, date_end, organization_type, name, ppp) values
                    (1701, '2024-01-01', '2025-01-01', 'Бюджетное', 'Школа 17 старая', '001'),
                    (1701, '2025-01-01', null, 'Автономное', 'Школа 17', '002')");
            SynchronizationContext.SetSynchronizationContext(null);
            var view = TreeView(out var calls);

            SvodTasks.ShowBudgetTreeNodeHistory(view, 1701, "История организации");

            var shown = Assert.Single(calls.Calls, c => c.Name == "ShowHtmlProtocol");
            Assert.Equal("Протокол", shown.Args[1]);
            var html = (string)shown.Args[0];
            Assert.Contains("История организации", html);
            // The old version's name comes before the current version's type, so the older version
            // is listed first.
            Assert.True(html.IndexOf("Школа 17 старая") < html.IndexOf("Автономное"));
            Assert.Contains("Бюджетное", html);
            Assert.Empty(m_box.Shown);
        }

        [Fact]
        public async Task ShowBudgetTreeNodeReorganization_ShowsTheChangesTheOrganizationTookPartInBeforeOrAfter()
        {
            await LoadAsync("org_rubp.sql", "org_egrul.sql", "dict_users.sql", "org_requisites.sql", "tasks_load.sql");
            // Organisation 1802 appears only as the new party of the first change; the second
            // change involves 1803 and 1804.
            await m_db.ExecuteAsync(@"delete from dbo.organization_reorganization;
                insert into dbo.organization_reorganization (link_organization, link_organization_new, form, name1, name2, date) values
                    (1801, 1802, 'Слияние', 'Школа 18', 'Лицей 18', '2025-09-01'),
                    (1803, 1804, 'Разделение', 'Школа 19', 'Школа 20', '2025-09-01')");
            SynchronizationContext.SetSynchronizationContext(null);
            var view = TreeView(out var calls);

            // Only the change in which 1802 took part may be shown.
            SvodTasks.ShowBudgetTreeNodeReorganization(view, 1802, "Реорганизации");

            var html = (string)Assert.Single(calls.Calls, c => c.Name == "ShowHtmlProtocol").Args[0];
            Assert.Contains("Слияние", html);
            Assert.Contains("Школа 18", html);
            Assert.DoesNotContain("Разделение", html);
        }

        [Fact]
        public async Task ShowBudgetTreeNodeInfo_ShowsTheErrorAndNoProtocolForAnOrganizationNotInTheDatabase()
        {
            await LoadAsync("org_rubp.sql", "org_egrul.sql", "user_admin.sql", "budget_tree.sql");
            // Budget 1901 exists and organisation 1999 is deleted, so reading the node finds the
            // budget but not the organisation.
            await m_db.ExecuteAsync(@"delete from dbo.budget where link_budget = 1901; delete from dbo.organization where link_organization = 1999;
                insert into dbo.budget (link_budget, code, name) values (1901, '19', 'Бюджет района')");
            SynchronizationContext.SetSynchronizationContext(null);
            var view = TreeView(out var calls);

            SvodTasks.ShowBudgetTreeNodeInfo(view, 1901, 1999, "Узел");

            // the budget is read, the organisation is not there
            var shown = Assert.Single(m_box.Shown);
            Assert.Equal("Ошибка при чтении информации об узле дерева организация и бюджетов", shown.Caption);
            // The error shown comes from reading a row at position 0 of the organisation's result,
            // which is empty.
            Assert.Contains("position 0", shown.Text);
            Assert.DoesNotContain(calls.Calls, c => c.Name == "ShowHtmlProtocol");
        }

        [Fact]
        public async Task SetAdditionalTitle_FillsTheTemplateWithTheFieldsOfTheRowTheListHas()
        {
            await LoadAsync("base_dictionary.sql");
            // Two posts are inserted with code 02 before code 01; the expected title is built from
            // the row with code 02.
            await m_db.ExecuteAsync(@"delete from dbo.base_dictionary_row where entity_id = 'DICTIONARY_POST';
                insert into dbo.base_dictionary_row (entity_id, code, name) values ('DICTIONARY_POST', '02', 'Бухгалтер'), ('DICTIONARY_POST', '01', 'Руководитель')");
            SynchronizationContext.SetSynchronizationContext(null);
            var model = new ModelProvider<BaseDictionaryModel>(() => new BaseDictionaryModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "DICTIONARY_POST", new BaseDictionaryIdentifier());
            model.Build(null);

            // the field the list does not have is left out: {1} is the next field the row has
            SystemDictionsTasks.SetAdditionalTitle(model, Description("Svod.SetAdditionalTitle",
                ("TableNumber", "0"), ("RowNumber", "1"), ("Template", "{0} - {1}"), ("Fields", "CODE|INN|NAME")));

            Assert.Equal("02 - Бухгалтер", model.AdditionalTitle);
        }

        [Fact]
        public async Task OpenSystemJournal_OpensTheJournalOfTheUniversalDictionariesPickedForEveryEventOfTheModes()
        {
            await LoadAsync("unidict.sql");
            SynchronizationContext.SetSynchronizationContext(null);
            var tree = new ModelProvider<UniDictTreeModel>(() => new UniDictTreeModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "UNIDICT_TREE", null);
            var rows = new DataTable();
            rows.Columns.Add("LINK_DICTION", typeof(int));
            rows.Columns.Add("CODE");
            rows.Columns.Add("NAME_SHORT");
            rows.Rows.Add(1001, "OKVED", "ОКВЭД");
            rows.Rows.Add(1002, "OKTMO", "ОКТМО");

            // LINK_MODE "3,все" gives mode 3 with no event listed; the picked rows give the
            // dictionaries' links, codes and short names.
            SvodTasks.OpenSystemJournal(tree, Description("Svod.OpenSystemJournal", ("LINK_MODE", "3,все")), values: rows.Rows.Cast<DataRow>().ToList(), dataSource: m_db.DataSource);

            var presenter = Assert.IsType<SystemJournalViewPresenter>(Assert.Single(m_opened));
            var identifier = (SystemJournalViewIdentifier)presenter.Identifier;
            Assert.Equal(SystemJournalType.UniDict, identifier.Mode);
            // The links are taken from LINK_DICTION of the rows, in their order.
            Assert.Equal(new[] { 1001, 1002 }, identifier.Links.Select(l => l.Link));
            // a mode without events: all its events
            Assert.Equal(Enumerable.Range(0, 10).Select(e => new KeyValuePair<int, int>(3, e)), identifier.ModesAndEvents);
            Assert.Equal("Журнал событий (Универсальный справочник)", ((FrameContext)presenter.ViewContext).FrameInfo.Text);
            // Each dictionary is written as [CODE] NAME_SHORT, followed by <br/>, after the
            // journal's title line.
            Assert.Equal("Универсальный справочник <br/>[OKVED] ОКВЭД <br/>[OKTMO] ОКТМО <br/>", ((SystemJournalViewState)presenter.OpenViewState).Text);
        }

        [Fact]
        public void ClearSvodCache_ForgetsTheExternalDataSourcesOfTheUserWhenHeSaysYes()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            // The current user is static and is replaced here, with one external data source added
            // to it.
            SvodApplication.CurrentUser = new SvodCurrentUser { OriginalDataSource = m_db.DataSource };
            SvodApplication.CurrentUser.ExternalDataSources.Add(new Core.Data.DataSource(m_db.DataSource.ConnectionSettings));

            // The test's message box stub answers the question, and the cache is cleared after
            // that answer.
            MainMenuTasks.ClearSvodCache();

            Assert.Equal(new[] { ("Внимание", "Вы действительно хотите очистить кэш?") }, m_box.Shown);
            Assert.False(SvodApplication.CurrentUser.HasExternalDataSources);
        }

        [Fact]
        public void ShowGridCellHtml_ShowsTheOverridingHtmlUnderTheTitleTheTaskGives()
        {
            var view = RecordingView.Create<IBaseSvodView>(out var calls);

            // The cell's own html comes first and the overriding html second; use_override_html
            // true makes the second one shown, under the Title parameter.
            SvodTasks.ShowGridCellHtml(view, "<p>ячейка</p>", "<p>расшифровка</p>",
                Description("Svod.ShowGridCellHtml", ("Title", "Расшифровка"), ("use_override_html", "true")));

            var shown = Assert.Single(calls.Calls, c => c.Name == "ShowHtmlProtocol");
            Assert.Equal(new object[] { "<p>расшифровка</p>", "Расшифровка" }, shown.Args);
        }
    }
}
