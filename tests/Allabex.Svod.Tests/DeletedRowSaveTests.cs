/*
 * Checks that a row deleted in a screen's in-memory table is also removed from the database when
 * the screen saves. Each test seeds two rows, opens the screen the way the program does, deletes
 * one DataRow and triggers the save, then expects only the other row to remain in the table.
 */
using System.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.Dictionary.Cache;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Admin;
using Allabex.Svod.DomainPresenters.Presenters;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Cache;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Cache;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>Rows deleted on 031's editable screens that the save left in the database.</summary>
    [Collection("ChooseBox")]
    public class DeletedRowSaveTests(SvodDatabase db) : SvodScreens(db, keepsOpened: true)
    {
        [Fact]
        public async Task DictionaryCache_ARowDeletedIsRemovedFromTheCache()
        {
            await LoadAsync("dictionary_cache.sql");
            await m_db.ExecuteAsync(@"delete from dbo.dictionary_cache_row where link_cache = 51;
                insert into dbo.dictionary_cache_row (link, link_cache, code, name) values (5111, 51, '01', 'Первая'), (5112, 51, '02', 'Вторая')");
            SynchronizationContext.SetSynchronizationContext(null);
            // The navigator task opens the cache list itself; the presenter it opens is expected
            // to be the one entry in m_opened.
            NavigatorTasks.DictionaryCacheList(m_db.DataSource, "DICTIONARY_CACHE");
            var presenter = Assert.IsType<DictionaryCachePresenter>(Assert.Single(m_opened));
            // The model is resolved separately and handed to Open together with a recording view.
            var model = new ModelProvider<DictionaryCacheModel>(() => new DictionaryCacheModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource);
            presenter.Open(RecordingView.Create<IDictionaryCacheView>(out var calls), model, null);

            // LoadCacheData for cache 51 fills model.Data, so row 5112 can be found and deleted.
            calls.Raise("LoadCacheData", new LoadCacheDataEventArgs { LinkCache = 51, Date = new DateTime(2024, 6, 1) });
            // DataRow.Delete only marks the loaded row as Deleted, so it stays in the table until
            // the save sends the deletion to the database.
            model.Data.Select("link = 5112")[0].Delete();
            presenter.Save(null);

            // Row 5111 is untouched and 5112 is gone.
            Assert.Equal(new[] { "5111" }, await m_db.QueryAsync("select link from dbo.dictionary_cache_row where link_cache = 51"));
        }

        [Fact]
        public async Task UserFiles_AFileDeletedIsRemovedOnSavingTheFiles()
        {
            await LoadAsync("user_admin.sql");
            // User 581 is added with two files, 5811 and 5812, after clearing any files left for
            // that user.
            await m_db.ExecuteAsync(@"insert into dbo.svod_user (link, login, name, user_type) values (581, 'u581', 'Соколов', 0);
                delete from dbo.svod_user_file where link_user = 581; insert into dbo.svod_user_file (link_file, link_user, file_name) values (5811, 581, 'a.txt'), (5812, 581, 'b.txt')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new UserIdentifier { UserLink = 581 };
            var model = new ModelProvider<UserModel>(() => new UserModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            var view = RecordingView.Create<IUserView>(out var calls);
            // UiDataRunner opens and builds the presenter with hand-made dependencies, most of
            // them null and the application environment a recording proxy.
            await new UiDataRunner<UserPresenter>(() => new UserPresenter(
                new SvodPresenterDeps<IUserView, UserModel>(view, null, model, null, new LoadDataProxy(), null, null, null, null, null, null, RecordingView.Create<Allabex.Core.IAppEnvironment>(out _)),
                null, null, null, null)).OpenAndBuildAsync(m_db.DataSource, outcomeIdentifier: identifier);
            // The handler the presenter attached to BackgroundOperationAsync is read from
            // RecordingView's private m_properties under the key "event BackgroundOperationAsync",
            // so the test can invoke and await it; renaming that field or key breaks the lookup.
            var operation = (Core.Views.Events.AsyncViewEventHandler<IUserView, ObjectGroupOperationEventArgs>)((Dictionary<string, object>)typeof(RecordingView)
                .GetField("m_properties", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(calls))["event BackgroundOperationAsync"];

            // The files are loaded into model.Files here, so row 5812 exists to be deleted.
            await model.LoadUserFilesAsync();
            model.Files.Select("link_file = 5812")[0].Delete();
            // The save_files_changes code is the operation that writes the file changes.
            await operation(view, new ObjectGroupOperationEventArgs { OperationCode = "save_files_changes" }, CancellationToken.None);

            Assert.Equal(new[] { "5811" }, await m_db.QueryAsync("select link_file from dbo.svod_user_file where link_user = 581"));
        }
    }
}
