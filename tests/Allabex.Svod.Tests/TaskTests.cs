/*
 * Calls task entry points the menu uses directly, against a test database and a scripted message
 * box. It then checks table rows, cached storage data and the messages shown, which m_box.Shown
 * holds as caption and text pairs. Tests that run background work clear the synchronization
 * context first, seed their own tables or scripts, and assert right after the call. Description
 * builds parameters for the query task, and the other tests call cache, protocol, dictionary and
 * update tasks with hand-built arguments.
 */
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils.Structures.Dictionary;
using Xunit;
using SvodTasks = Allabex.Svod.DomainPresenters.Tasks.Tasks;

namespace Allabex.Svod.Tests
{
    /// <summary>The tests that answer the questions of the user (ChooseBox is one for the application): one at a time.</summary>
    [CollectionDefinition("ChooseBox", DisableParallelization = true)]
    public class ChooseBoxCollection
    {
    }

    /// <summary>The menu commands of 031 (Tasks/Tasks.cs, Tasks/MainMenuTasks.cs) as the menu calls them.</summary>
    [Collection("ChooseBox")]
    public class TaskTests(SvodDatabase db) : SvodScreens(db)
    {
        // each test runs the background operations of the tasks on its own thread (no UI context):
        // SynchronizationContext.SetSynchronizationContext(null) before the task

        // a presenter of the data source, as the screens that call the tasks give theirs
        ISimplePresenter Presenter() => DomainProvider.ResolvePresenter<SimplePresenter<IView, ISimpleModel>>(m_db.DataSource);

        /// <summary>
        /// Builds the query task's description from key/value pairs. ToDictionary throws on a
        /// repeated key, so each parameter name may appear only once per call.
        /// </summary>
        static SvodTaskDescription Description(params (string Key, string Value)[] parameters) =>
            new SvodTaskDescription { TaskName = "Svod.ExecuteQuery", Parameters = parameters.ToDictionary(p => p.Key, p => p.Value) };

        [Fact]
        public async Task ExecuteQuery_RunsThePostgreSqlQueryWithAFreshGuidAndTellsItsCompletion()
        {
            // A table of the test's own that the task's PostgreSQL text inserts into; it is
            // created only if missing.
            await m_db.ExecuteAsync("create table if not exists dbo.cycle_run (id varchar(36))");
            // The asserts right after the call read the table, so they rely on the task's work
            // being done by the time it returns.
            SynchronizationContext.SetSynchronizationContext(null);

            // TaskQuery holds text that is not SQL, yet nothing fails and nothing but the
            // completion message is shown. So only TaskQueryPg runs here.
            SvodTasks.ExecuteQuery(Presenter(), null, Description(
                ("TaskQuery", "not a query of this server"),
                ("TaskQueryPg", "insert into dbo.cycle_run values ('[GUID]'), ('[GUID]')"),
                ("TaskOnCompleteMessage", "Готово")));

            var ids = await m_db.QueryAsync("select id from dbo.cycle_run");
            Assert.Equal(2, ids.Count);
            Assert.True(Guid.TryParse(ids[0], out _));
            // Both [GUID] markers in the one query get the same value, so the two inserted ids are
            // equal.
            Assert.Equal(ids[0], ids[1]);
            Assert.Equal(new[] { ("Внимание", "Готово") }, m_box.Shown);
        }

        [Fact]
        public async Task ExecuteQuery_RunsNothingWhenTheUserCancelsTheConfirmation()
        {
            await m_db.ExecuteAsync("create table if not exists dbo.cycle_cancel (id int)");
            SynchronizationContext.SetSynchronizationContext(null);
            // The box's scripted answer for this test. With it the task stops after the
            // confirmation, as the empty table below shows.
            m_box.Answer = 2;

            // The keys are lower case here, unlike the other tests, and still take effect, so the
            // task matches parameter names regardless of case.
            SvodTasks.ExecuteQuery(Presenter(), null, Description(
                ("taskconfirmmessage", "Выполнить?"),
                ("taskquerypg", "insert into dbo.cycle_cancel values (1)")));

            Assert.Equal(new[] { ("Внимание", "Выполнить?") }, m_box.Shown);
            Assert.Empty(await m_db.QueryAsync("select id from dbo.cycle_cancel"));
        }

        [Fact]
        public void ExecuteQuery_ShowsTheConfiguredFailureMessageWhenTheQueryFails()
        {
            SynchronizationContext.SetSynchronizationContext(null);

            SvodTasks.ExecuteQuery(Presenter(), null, Description(
                ("TaskQueryPg", "select * from dbo.cycle_no_such_table"),
                ("TaskOnCompleteMessage", "Готово"),
                ("TaskOnFailedMessage", "Задача не выполнена")));

            // Only one message appears: the completion message is skipped, the configured failure
            // text becomes the caption, and the body carries the database error naming the missing
            // table.
            var shown = Assert.Single(m_box.Shown);
            Assert.Equal("Задача не выполнена", shown.Caption);
            Assert.Contains("cycle_no_such_table", shown.Text);
        }

        [Fact]
        public async Task CheckCache_KeepsTheServersCacheVersionWhenTheClientsDiffers()
        {
            foreach (var script in new[] { "dict_users.sql", "org_requisites.sql", "tasks_load.sql" })
                await LoadAsync(script);
            // Sets a known server cache version so the test can see it arrive in storage.
            await m_db.ExecuteAsync("delete from dbo.dictionary_cache_version; insert into dbo.dictionary_cache_version values ('cycle-7')");
            SynchronizationContext.SetSynchronizationContext(null);
            var key = new LoadDataStorageKey("CLIENT_CACHE_ACTUAL_VERSION", "CLIENT_CACHE_ACTUAL_VERSION", null, null, null);
            // Two data sources on the same connection, of which only this one is flagged as main.
            var main = new Core.Data.DataSource(m_db.DataSource.ConnectionSettings) { IsMain = true };
            var other = new Core.Data.DataSource(m_db.DataSource.ConnectionSettings);

            // only the main data source is asked
            SvodTasks.CheckCache(new[] { other });
            // With only a non-main source in the list, nothing is stored under the key.
            Assert.Null(LoadDataStorage.GetData(key));

            SvodTasks.CheckCache(new[] { other, main });
            // Once the main source is in the list, the server's version ends up in the first cell
            // of the first table stored under the key, and no message is shown.
            Assert.Equal("cycle-7", LoadDataStorage.GetData(key).Tables[0].Rows[0][0]);
            Assert.Empty(m_box.Shown);
        }

        [Fact]
        public void AddProtocolColumnByNotEmptyField_MarksTheRowsWhoseFieldIsFilledOnEachRun()
        {
            // Three rows cover the cases: a filled ERROR ("a"), an empty string ("b") and null
            // ("c").
            var protocol = new System.Data.DataTable();
            protocol.Columns.Add("NAME");
            protocol.Columns.Add("ERROR");
            protocol.Rows.Add("a", "нет ИНН");
            protocol.Rows.Add("b", "");
            protocol.Rows.Add("c", null);
            var outcome = new Core.Data.RelationalOutcome { Data = new System.Data.DataSet() };
            outcome.Data.Tables.Add(protocol);
            var task = Description(("TableNumber", "0"), ("ColumnName", "MARK"), ("ColumnTitle", "Отметка"), ("ColumnText", "Ошибка"), ("Field", "ERROR"));

            // Called twice on the same outcome; the second call must neither fail on the existing
            // MARK column nor change its values.
            SystemDictionsTasks.AddProtocolColumnByNotEmptyField(outcome, task);
            // the protocol shown again (a reload) keeps its column
            SystemDictionsTasks.AddProtocolColumnByNotEmptyField(outcome, task);

            Assert.Equal("Отметка", protocol.Columns["MARK"].Caption);
            // Only row "a" gets the ColumnText. The empty string counts as empty just like null,
            // and both rows get DBNull.
            Assert.Equal(new object[] { "Ошибка", DBNull.Value, DBNull.Value }, protocol.Rows.Cast<System.Data.DataRow>().Select(r => r["MARK"]));
            // No pending changes, so the added column values do not make the protocol look edited.
            Assert.Null(protocol.GetChanges());
        }

        [Fact]
        public void ShowUniDictUsing_RefusesADictionaryNotSavedYet()
        {
            // With link -1 the task only warns and opens nothing.
            UniDictTasks.ShowUniDictUsing(m_db.DataSource, -1);

            Assert.Equal(new[] { ("Внимание", "Недоступно для нового справочника. Сохраните справочник.") }, m_box.Shown);
        }

        [Fact]
        public async Task DeleteUpdate_DeletesTheClientFilesFromTheDatabaseOnYes()
        {
            await LoadAsync("appupdate.sql");
            // One app row and one file row linked to it through its id, so both tables are checked
            // as emptied.
            await m_db.ExecuteAsync(@"insert into dbo.appupdate_app (name, version) values ('client', '9.2');
                insert into dbo.appupdate_appfiles (app, name) select id, 'client.exe' from dbo.appupdate_app");
            SynchronizationContext.SetSynchronizationContext(null);

            // The box's default answer is taken as yes here. Two messages follow in order: the
            // question, then the success notice.
            MainMenuTasks.DeleteUpdate(new[] { m_db.DataSource }, Presenter());

            Assert.Empty(await m_db.QueryAsync("select name from dbo.appupdate_app union all select name from dbo.appupdate_appfiles"));
            Assert.Equal(new[] { "Удалить файлы клиента из БД?", "Файлы клиента успешно удалены" }, m_box.Shown.Select(s => s.Text));
        }
    }
}
