/*
 * Tests the administration screens against the test database by opening each screen's presenter
 * with a model and a RecordingView. Each test loads its SQL scripts and seeds rows, then calls
 * presenter methods or raises view events, and finally checks the database through QueryAsync
 * along with the model or the calls the view recorded. OpenUser and OpenUpdateManagerAsync build
 * the two screens that several tests reuse. RaiseAsync finds the handler the presenter subscribed
 * on the recording view, so an asynchronous view event can be awaited until it finishes. The class
 * is in the ChooseBox test collection, so xUnit does not run it in parallel with other classes in
 * that collection.
 */
using System.Data;
using System.Reflection;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.AppUpdate;
using Allabex.Svod.DomainModels.SystemJournal;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Admin;
using Allabex.Svod.DomainPresenters.Presenters;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainPresenters.Presenters.AppUpdate;
using Allabex.Svod.DomainPresenters.Presenters.SystemJournal;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.AppUpdate;
using Allabex.Svod.Views.UI.SystemJournal;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>The administration screens of 031: the user screen, the update manager and the system journal's editor.</summary>
    [Collection("ChooseBox")]
    public class AdminTests(SvodDatabase db) : SvodScreens(db, answers: false)
    {
        /// <summary>The user screen (UserPresenter2) opened for <paramref name="identifier"/>, as Svod.OpenUser opens it.</summary>
        (UserPresenter2 Presenter, UserModel2 Model, RecordingView Calls) OpenUser(UserIdentifier identifier)
        {
            // With no synchronization context, the presenter's awaits continue on the thread pool
            // instead of posting back to a context that no message loop is pumping during the
            // test.
            SynchronizationContext.SetSynchronizationContext(null);
            // The model carries the same data source and identifier that the presenter is resolved
            // with, so both work on the same user.
            var model = new UserModel2 { DataSource = m_db.DataSource, OutcomeIdentifier = identifier };
            var presenter = DomainProvider.ResolvePresenter<UserPresenter2>(m_db.DataSource, identifier);
            var view = RecordingView.Create<IUserView2>(out var calls);
            // Open binds the recording view and the model to the presenter, and it does this
            // before any test step touches them.
            presenter.Open(view, model, null);
            return (presenter, model, calls);
        }

        [Fact]
        public async Task User_TheGroupsPickedOnTheScreenAreSavedOnce()
        {
            // Loads the schema for users and groups; the insert that follows seeds one ordinary
            // user (type 0) and two groups (type 2), and that user already belongs to group 529.
            await LoadAsync("user_admin.sql");
            await m_db.ExecuteAsync(@"insert into dbo.svod_user (link, login, name, user_type) values (521, 'ivanov', 'Иванов', 0), (528, 'plan', 'Планово-экономический', 2), (529, 'buh', 'Бухгалтерия', 2);
                insert into dbo.svod_user_group values (521, 529)");
            var (presenter, model, _) = OpenUser(new UserIdentifier { UserLink = 521 });

            // the group already held is picked again with a new one
            presenter.OnValuesSelected(null, new Core.Collections.DictionaryList
            {
                new Dictionary<string, object> { ["LINK_GROUP"] = 529, ["NAME"] = "Бухгалтерия" },
                new Dictionary<string, object> { ["LINK_GROUP"] = 528, ["NAME"] = "Планово-экономический" }
            }, new BaseSelectModifyingContext { RelationID = "SVOD_USER_GROUP_LIST" });
            // Save runs after the selection, so the rows added by OnValuesSelected are what gets
            // written.
            presenter.Save(null);

            Assert.Equal("ivanov", model.Login);
            // The selection had two rows, and one of them was group 529, which the user already
            // held; there are still two rows and not three, so the repeated pick was not added a
            // second time.
            Assert.Equal(2, model.TabUserGroups.Rows.Count);
            // QueryAsync returns its values as strings, and order by 1 fixes their order for the
            // comparison.
            Assert.Equal(new[] { "528", "529" }, await m_db.QueryAsync("select link_group from dbo.svod_user_group where link_user = 521 order by 1"));
            // A null GetChanges means the table's changes were accepted after saving, so a second
            // Save would write nothing.
            Assert.Null(model.TabUserGroups.GetChanges());
        }

        [Fact]
        public async Task CopyUser_SavesANewUserWithTheGroupsOfTheOneCopied()
        {
            await LoadAsync("user_admin.sql");
            await m_db.ExecuteAsync(@"insert into dbo.svod_user (link, login, name, user_type) values (531, 'sidorov', 'Сидоров', 0), (539, 'buh', 'Бухгалтерия', 2);
                insert into dbo.svod_user_group values (531, 539)");
            // Svod.CopyUser: a new (negative) link, the user copied as CopyLink
            var (presenter, model, _) = OpenUser(new UserIdentifier { UserLink = -1, CopyLink = 531 });

            // Saving with a negative link inserts a new user rather than updating one, and
            // CopyLink supplies the fields and groups to copy.
            presenter.Save(null);

            // The copy is found by the login it shares with the original and by a link that
            // differs from it; Assert.Single also proves that exactly one copy was made.
            var copy = Assert.Single(await m_db.QueryAsync("select link from dbo.svod_user where login = 'sidorov' and link <> 531"));
            Assert.Equal(new[] { "539" }, await m_db.QueryAsync($"select link_group from dbo.svod_user_group where link_user = {copy}"));
            // The original's group membership is left as it was by the copy.
            Assert.Equal(new[] { "539" }, await m_db.QueryAsync("select link_group from dbo.svod_user_group where link_user = 531"));
        }

        /// <summary>The update manager opened with a view, as the menu's runner opens it.</summary>
        async Task<(SvodUpdateManagerPresenter Presenter, SvodUpdateManagerModel Model, RecordingView Calls)> OpenUpdateManagerAsync()
        {
            // The schema has to exist before the model is resolved and the screen is built,
            // because building reads the update tables.
            await LoadAsync("appupdate.sql");
            SynchronizationContext.SetSynchronizationContext(null);
            // ModelProvider takes a factory and resolves the model for the test database's data
            // source.
            var model = new ModelProvider<SvodUpdateManagerModel>(() => new SvodUpdateManagerModel(new BaseModelDeps())).ResolveModel(m_db.DataSource);
            var view = RecordingView.Create<ISvodUpdateManagerView>(out var calls);
            // The runner creates the presenter from deps that carry the recording view, the model
            // and a LoadDataProxy; every other dependency is null because this test does not use
            // it.
            var runner = new Core.DomainControllers.Abstract.Presenters.UiDataRunner<SvodUpdateManagerPresenter>(() => new SvodUpdateManagerPresenter(
                new SvodPresenterDeps<ISvodUpdateManagerView, SvodUpdateManagerModel>(view, null, model, null, new LoadDataProxy(), null, null, null, null, null, null, null),
                null, null, null));
            // OpenAndBuildAsync opens the presenter with the view and builds its data, so the
            // view's events are subscribed when it returns.
            var presenter = await runner.OpenAndBuildAsync(m_db.DataSource);
            return (presenter, model, calls);
        }

        /// <summary>Raises the view's asynchronous event <paramref name="name"/> as the view does and waits for it.</summary>
        static Task RaiseAsync<TArgs>(RecordingView calls, string name, TArgs args) where TArgs : EventArgs
        {
            // RecordingView keeps subscribed handlers in its private m_properties dictionary under
            // the key "event " followed by the event name, so reflection is the only way to call
            // them directly and await them.
            var properties = (Dictionary<string, object>)typeof(RecordingView).GetField("m_properties", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(calls);
            var handler = (AsyncViewEventHandler<ISvodUpdateManagerView, TArgs>)properties["event " + name];
            // The double cast through object is needed because RecordingView is not statically
            // typed as the view interface.
            return handler((ISvodUpdateManagerView)(object)calls, args, CancellationToken.None);
        }

        [Fact]
        public async Task UpdateManager_AddsTheClientFilesPickedToTheVersionAndListsThem()
        {
            var (_, model, calls) = await OpenUpdateManagerAsync();
            // App 41 is inserted after the manager is opened, so only the later reload of the
            // versions can show it.
            await m_db.ExecuteAsync("insert into dbo.appupdate_app (id, name, version) values (41, 'client', '9.3')");
            var folder = Directory.CreateTempSubdirectory();
            var file = Path.Combine(folder.FullName, "client.exe");
            // Writes three bytes so that both the size and the stored contents have known values
            // to check.
            await File.WriteAllBytesAsync(file, new byte[] { 1, 2, 3 });
            try
            {
                // The arguments carry the app id and the paths of the files picked on the screen.
                await RaiseAsync(calls, "AddClientFilesAsync", new ViewEventArgs<int, IEnumerable<string>>(41, new[] { file }));
                // Reloading the versions fills ClientVersions, and the single row found there
                // selects whose files to list.
                await RaiseAsync(calls, "LoadClientVersions", EventArgs.Empty);
                var version = Assert.Single(model.ClientVersions.Rows.Cast<DataRow>());
                await RaiseAsync(calls, "GetClientFilesAsync", new ViewEventArgs<DataRow>(version));

                var row = Assert.Single(model.ClientFiles.Rows.Cast<DataRow>());
                Assert.Equal("client.exe", row["name"]);
                // The size is the byte count of the file written above, which is 3.
                Assert.Equal(3L, Convert.ToInt64(row["size"]));
                // PostgreSQL prints bytea in hex form, so the bytes 1, 2, 3 show as \x010203; this
                // proves the contents were stored and not only the name.
                Assert.Equal(new[] { "\\x010203" }, await m_db.QueryAsync("select contents::text from dbo.appupdate_appfiles where app = 41"));
            }
            finally
            {
                // The temporary folder is removed recursively even when an assertion fails.
                folder.Delete(true);
            }
        }

        [Fact]
        public async Task UpdateManager_DeletesOnlyTheScriptsLoadedBeforeTheDateAndSaysWhich()
        {
            var (_, model, calls) = await OpenUpdateManagerAsync();
            // One script is dated before the cutoff passed below, and the other after it.
            await m_db.ExecuteAsync(@"insert into dbo.appupdate_dbscripts (full_name, name, date) values
                ('001_old.sql', '001_old', '2026-01-10'), ('002_new.sql', '002_new', '2026-03-10')");
            // A null row loads the full list of server scripts into ServerFiles.
            await RaiseAsync(calls, "GetServerFilesAsync", new ViewEventArgs<DataRow>(null));

            // Every listed row is passed, so the date alone decides which scripts are deleted.
            await RaiseAsync(calls, "DeleteServerFilesRegionAsync",
                new ViewEventArgs<IEnumerable<DataRow>, DateTime>(model.ServerFiles.Rows.Cast<DataRow>().ToList(), new DateTime(2026, 2, 1)));

            // a script loaded after the date is kept
            Assert.Equal(new[] { "002_new.sql" }, await m_db.QueryAsync("select full_name from dbo.appupdate_dbscripts"));
            // The view is told which scripts were deleted through the first argument of
            // FinishDeleteServerFilesRegion, and the names appear there by their full file names.
            Assert.Equal("Удалены скрипты: 001_old.sql", Assert.Single(calls.Calls, c => c.Name == "FinishDeleteServerFilesRegion").Args[0]);
        }

        [Fact]
        public async Task SvodFileList_SavesTheFilesPickedIntoTheDatabaseAndListsAndDeletesThem()
        {
            await LoadAsync("base_dictionary.sql", "svod_file.sql");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new DomainObjects.ModelIdentifiers.Dictionary.SystemDictions.BaseDictionaryIdentifier();
            // The file list is a dictionary screen, so both the model and the presenter are
            // resolved under the SVOD_FILE code with a dictionary identifier.
            var model = new ModelProvider<SvodFileListModel>(() => new SvodFileListModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "SVOD_FILE", identifier);
            var presenter = DomainProvider.ResolvePresenter<SvodFileListPresenter>(m_db.DataSource, "SVOD_FILE", identifier);
            var view = RecordingView.Create<ISvodFileListView>(out var calls);
            presenter.Open(view, model, null);
            var folder = Directory.CreateTempSubdirectory();
            var file = Path.Combine(folder.FullName, "help.chm");
            await File.WriteAllBytesAsync(file, new byte[] { 7, 8 });
            try
            {
                // The second path points to a file that was never created.
                calls.Raise("SaveFile", new Views.UI.Abstract.SaveFileEventArgs { FilePathes = new List<string> { file, Path.Combine(folder.FullName, "missing.chm") } });

                // the file not found is passed over
                Assert.Equal(new[] { "help.chm|2|\\x0708" }, await m_db.QueryAsync("select file_name || '|' || file_size || '|' || content::text from dbo.svod_file"));
                // Saving files is checked not to send OnOutcomeSaved to the view.
                Assert.DoesNotContain(calls.Calls, c => c.Name == "OnOutcomeSaved");
                // the list reloaded after the save shows the file; a file deleted from it is deleted
                var row = Assert.Single(model.Data.Rows.Cast<System.Data.DataRow>());
                Assert.Equal("help.chm", row["file_name"]);
                // Delete only marks the row; the Save call that follows is what removes it from
                // the table.
                row.Delete();
                presenter.Save(null);
                Assert.Empty(await m_db.QueryAsync("select file_name from dbo.svod_file"));
            }
            finally
            {
                folder.Delete(true);
            }
        }

        [Fact]
        public async Task SystemJournalEditor_SavesTheModeSwitchedOff()
        {
            // The seed has two journal modes and one event under the first mode, and that event's
            // enabled value is also checked later.
            await LoadAsync("system_journal.sql");
            await m_db.ExecuteAsync(@"insert into dbo.system_journal_mode (link, code, name) values (1, 'LOGIN', 'Вход'), (2, 'SAVE', 'Сохранение');
                insert into dbo.system_journal_event (link, link_mode, code) values (11, 1, 'LOGIN_OK')");
            SynchronizationContext.SetSynchronizationContext(null);
            var model = new ModelProvider<SystemJournalEditorModel>(() => new SystemJournalEditorModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource);
            // Build loads Modes into the model before the presenter is opened on it.
            model.Build(null);
            var presenter = DomainProvider.ResolvePresenter<SystemJournalEditorPresenter>(m_db.DataSource);
            presenter.Open(RecordingView.Create<ISystemJournalEditorView>(out _), model, null);

            // Select takes a DataTable filter expression and returns the matching rows; only the
            // SAVE mode is switched off.
            model.Modes.Select("code = 'SAVE'")[0]["enabled"] = false;
            presenter.Save(null);

            Assert.Equal(new[] { "LOGIN|true", "SAVE|false" }, await m_db.QueryAsync("select code || '|' || enabled from dbo.system_journal_mode order by link"));
            // Switching a mode off leaves the enabled value of the event under the other mode
            // unchanged.
            Assert.Equal(new[] { "true" }, await m_db.QueryAsync("select enabled::text from dbo.system_journal_event"));
        }
    }
}
