/*
 * Covers the user lists in two tests. A static test task, registered through its Task attribute,
 * is run from the admin list's EXECUTE_TASK operation and records its arguments in a static field.
 * The plain user list blocks one of two seeded users through a group operation raised by a
 * recording view. Both tests load the same user scripts and use a BaseDictionaryIdentifier with
 * relation SVOD_USER_LIST.
 */
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Tasks;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.User;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainPresenters.Presenters.User;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.User;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>The lists of the users (031's UserAdmPresenter and UserListPresenter): their task menu and group operations.</summary>
    [Collection("ChooseBox")]
    public class UserListTests(SvodDatabase db) : SvodScreens(db, answers: false)
    {
        /// <summary>
        /// Written by MenuTask and reset just before the operation runs. It is static because the
        /// task is a static method found through its attribute.
        /// </summary>
        static (object Presenter, string Code, int Count)? s_menuTask;

        // a task of the screen's task menu: its parameters are named by the menu's arguments
        [Task("Test.UserList.MenuTask")]
        static void MenuTask(object presenter, string code, int count = 3) => s_menuTask = (presenter, code, count);

        [Fact]
        public async Task TaskMenu_RunsTheTaskWithTheNamedArgumentsOfTheItem()
        {
            await LoadAsync("user_admin.sql", "user_admin_list.sql");
            SynchronizationContext.SetSynchronizationContext(null);
            // Registers the Task-attributed methods of this class, so MenuTask can be found under
            // "Test.UserList.MenuTask".
            TaskProvider.RegisterTasks(typeof(UserListTests));
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<UserAdmModel>(() => new UserAdmModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "SVOD_USER_LIST", identifier);
            var presenter = DomainProvider.ResolvePresenter<UserAdmPresenter>(m_db.DataSource, "SVOD_USER_LIST", identifier);
            presenter.Open(RecordingView.Create<IUserAdmView>(out _), model, null);
            s_menuTask = null;

            // The operation's Additional holds the task description under TASKS; the CODE entry
            // reaches the task's code parameter.
            presenter.BackgroundOperation(new ObjectGroupOperationEventArgs
            {
                OperationCode = "EXECUTE_TASK",
                Additional = { ["TASKS"] = new SvodTaskDescription { TaskName = "Test.UserList.MenuTask" }, ["CODE"] = "ivanov" }
            });

            // the presenter fills in PRESENTER; count, named by no argument, keeps its default
            Assert.Equal((presenter, "ivanov", 3), s_menuTask);
        }

        /// <summary>The list's view, a protocol's view as well (the presenter shows the protocol of a block on it).</summary>
        public interface IUserListProtocolView : IUserListView, IShowProtocol
        {
        }

        [Fact]
        public async Task UserList_BlocksTheUserPicked()
        {
            await LoadAsync("user_admin.sql", "user_admin_list.sql");
            // Two users, so the test can show that only the picked one changes.
            await m_db.ExecuteAsync("insert into dbo.svod_user (link, login) values (511, 'ivanov'), (512, 'petrov')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<UserListModel>(() => new UserListModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "SVOD_USER_LIST", identifier);
            // Built directly with Parent, Identifier and RelationID set, where the first test
            // resolves its presenter through DomainProvider.
            var presenter = new UserListPresenter(model) { Parent = m_db.DataSource, Identifier = identifier, RelationID = "SVOD_USER_LIST" };
            var view = RecordingView.Create<IUserListProtocolView>(out var calls);
            presenter.Open(view, model, null);

            // The view raises BLOCK_USER for link 512 only.
            calls.Raise("GroupOperation", new UsersGroupOperationEventArgs { Code = "BLOCK_USER", UserLinks = new List<int> { 512 } });

            // Only petrov (512) is now blocked, and ivanov (511) is left as it was.
            Assert.Equal(new[] { "ivanov|False", "petrov|True" },
                await m_db.QueryAsync("select login || '|' || case when user_blocked then 'True' else 'False' end from dbo.svod_user where link in (511, 512) order by link"));
            // One protocol is shown, and its text names the blocked user.
            Assert.Contains("petrov", (string)Assert.Single(calls.Calls, c => c.Name == "ShowProtocol").Args[0]);
        }
    }
}
