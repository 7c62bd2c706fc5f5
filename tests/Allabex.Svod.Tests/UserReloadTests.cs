/*
 * Opens the user admin screen for one inserted user, changes that user's login in the database
 * behind the open screen, then reloads the presenter and checks what the reload did. The recording
 * view captures every view call made while opening and reloading. The model's user table is read
 * after the reload to see the new value.
 */
using System.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Admin;
using Allabex.Svod.DomainPresenters.Presenters;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.Views.UI.Admin;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>The screens of 031 whose view contract has what the presenter asks of its view.</summary>
    [Collection("ChooseBox")]
    public class UserReloadTests(SvodDatabase db) : SvodScreens(db)
    {
        [Fact]
        public async Task User_ReloadShowsTheUserAgainAndWatchesItsTablesForTheSaveButton()
        {
            await LoadAsync("user_admin.sql");
            await m_db.ExecuteAsync("insert into dbo.svod_user (link, login, name, user_type) values (541, 'kozlov', 'Козлов', 0)");
            // Clears the synchronization context, so awaits inside the presenter resume on pool
            // threads instead of posting back to a captured context.
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new UserIdentifier { UserLink = 541 };
            var model = new ModelProvider<UserModel>(() => new UserModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            var view = RecordingView.Create<IUserView>(out var calls);
            var presenter = await new UiDataRunner<UserPresenter>(() => new UserPresenter(
                new SvodPresenterDeps<IUserView, UserModel>(view, null, model, null, new LoadDataProxy(), null, null, null, null, null, null, RecordingView.Create<Allabex.Core.IAppEnvironment>(out _)),
                null, null, null, null)).OpenAndBuildAsync(m_db.DataSource, outcomeIdentifier: identifier);

            // The change is made after the screen is open, so only the reload can bring login
            // kozlov2 into the model.
            await m_db.ExecuteAsync("update dbo.svod_user set login = 'kozlov2' where link = 541");

            await presenter.ReloadAsync();

            Assert.Empty(m_box.Shown);
            // The list holds calls from opening as well as from reloading. Contains compares the
            // tables by reference, so the model's own TabUser instance must be the one handed to
            // the view.
            var watched = calls.Calls.Where(c => c.Name == "AttachSaveButtonHandler").Select(c => (DataTable)c.Args[0]).ToList();
            Assert.Contains(model.TabUser, watched);
            Assert.Equal("kozlov2", Assert.Single(model.TabUser.Rows.Cast<DataRow>())["login"]);
        }
    }
}
