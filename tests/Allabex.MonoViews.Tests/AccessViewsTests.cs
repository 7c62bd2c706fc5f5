/*
 * Tests the access views against a throwaway PostgreSQL database. CreateDatabase makes a database
 * with a random name, loads the named core scripts into it and returns a DataSource over it, and
 * Dispose drops that database after the test. Each database test registers its view instance,
 * opens it through a presenter resolved by DomainProvider, and works the view's private controls
 * through Field. It then presses Apply and reads the stored access back with Run. The first test
 * uses no database, so m_db stays null and Dispose does nothing for it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.DbClient;
using Npgsql;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Views;
using Allabex.Core.Views.UI;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    // The access views: the users of an object's access, and the access to a toolbar's buttons read from
    // and saved to 087 sql/toolbar.sql and sql/toolbar_access.sql in a database of its own.
    public class AccessViewsTests : IDisposable
    {
        /// <summary>
        /// The standard libpq environment variables are read, with a local server and default
        /// credentials when they are unset; both the raw Npgsql connections and the DataSource use
        /// these values.
        /// </summary>
        private static readonly string Host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";
        private static readonly string User = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres";
        private static readonly string Password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres";
        /// <summary>
        /// Holds the current test's database name. xUnit makes a new instance for each test, so
        /// there is one name per test. It stays null until CreateDatabase runs.
        /// </summary>
        private string m_db;

        /// <summary>
        /// Opens a fresh connection to the named database and runs the text, which may hold several
        /// statements separated by semicolons. It returns the first column of the first row, or
        /// null when no row comes back. Pooling is off, so closing the connection leaves no idle
        /// session on a database that Dispose later drops.
        /// </summary>
        private static object Run(string db, string sql)
        {
            var builder = new NpgsqlConnectionStringBuilder { Host = Host, Database = db, Username = User, Password = Password, Pooling = false };
            using (var connection = new NpgsqlConnection(builder.ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        // A database with the core's scripts given.
        private DataSource CreateDatabase(params string[] scripts)
        {
            // A GUID in "N" format has no dashes, so eight of its hex characters after the letter
            // prefix give a name such as access_3f9a01bc, valid unquoted and unlikely to clash
            // between runs.
            m_db = "access_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The new database does not exist yet, so its CREATE runs on the maintenance database
            // postgres.
            Run("postgres", "create database " + m_db);
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            // Five Parent steps climb from the test output folder to the folder that holds
            // 087_AllabexCore, whose sql folder holds the scripts.
            var sql = Path.Combine(bin.Parent.Parent.Parent.Parent.Parent.FullName, "087_AllabexCore", "sql");
            // Scripts run in the order given, one whole file per command, so a later script can
            // rely on tables from an earlier one.
            foreach (var script in scripts)
                Run(m_db, File.ReadAllText(Path.Combine(sql, script)));
            // The DataSource uses the same server and credentials as Run, so the presenter sees
            // the rows the test inserted.
            return new DataSource(new ConnectionSettings
                { DataSourceType = DataSourceTypes.Postgre, Server = Host, DataBase = m_db, UserName = User, Password = Password, UserId = 1 });
        }

        /// <summary>
        /// ClearAllPools closes pooled connections the DataSource may have left open, and WITH
        /// (FORCE) ends any session still attached, so the drop is not refused while the database
        /// is in use.
        /// </summary>
        public void Dispose()
        {
            if (m_db == null)
                return;
            NpgsqlConnection.ClearAllPools();
            Run("postgres", "drop database if exists " + m_db + " with (force)");
        }

        /// <summary>
        /// Reads a private instance field by name through reflection. A misspelt name gives a null
        /// FieldInfo and a NullReferenceException, and a wrong T gives an InvalidCastException.
        /// </summary>
        private static T Field<T>(object view, string name)
        {
            return (T)view.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        }

        // The users of an object's access: the object's name is shown and the toolbar-access button is
        // enabled only for an object with a toolbar; the plain choice keeps its own view.
        [Fact]
        public void UserObjAccessShowsTheObjectAndItsToolbarButton()
        {
            Application.Init();
            // Registration scans the assembly that holds UserObjAccessView, so resolving by
            // interface checks that both interfaces map to these concrete views.
            ViewProvider.RegisterViews(typeof(UserObjAccessView).Assembly);
            Assert.IsType<UsersGroupsView>(ViewProvider.ResolveView<IUsersGroupsView>());
            var view = Assert.IsType<UserObjAccessView>(ViewProvider.ResolveView<IUserObjAccessView>());
            var outcome = new NavigationTreeOutcome();
            outcome.Tree.AddChild(new UsersGroupsItem { NodeId = "g1", Name = "Бухгалтерия", UID = "10", DefaultName = "Бухгалтерия", Note = "", Type = "G" });
            // HasToolbar false is the case that must leave btoolToolbarAccess disabled, and CMode
            // carries the object name that uteObject is expected to show.
            view.OutcomeInfo = new UserObjAccessModel
            {
                TreeOutcome = outcome,
                HasToolbar = false,
                OutcomeIdentifier = new UsersGroupsIdentifier { CMode = "Справочник банков" }
            };
            try
            {
                view.Draw(null);
                Assert.Equal("Справочник банков", Field<MonoTextEditor>(view, "uteObject").Text);
                Assert.False(Field<ToolbarsManager>(view, "AccessToolbar").Tools["btoolToolbarAccess"].SharedProps.Enabled);
            }
            finally
            {
                view.Dispose();
            }
        }
    
        // A user's toolbar access: the object's buttons show checked as saved; a button checked and
        // applied is saved for the user, and Apply is off again.
        [Fact]
        public void ToolbarAccessShowsAndSavesTheButtonsAccess()
        {
            Application.Init();
            var dataSource = CreateDatabase("toolbar.sql", "toolbar_access.sql");
            // DOC gets two buttons in the order ADD then DEL. User 7 has access 1 stored only for
            // ADD, so ADD should show checked and DEL unchecked.
            Run(m_db, "insert into dbo.toolbar_buttons (obj_code, code, name, orders) values ('DOC', 'ADD', 'Добавить', 0), ('DOC', 'DEL', 'Удалить', 1);" +
                "insert into dbo.toolbar_access values (7, 'DOC', 'ADD', 1)");
            var view = new ToolbarAccessView();
            // The test registers its own instance so the presenter fills the same view that the
            // assertions inspect.
            ViewProvider.RegisterView<IToolbarAccessView>(view);
            DomainProvider.RegisterSimplePresenterExtender(null);
            try
            {
                // BeginOpen loads the buttons and the user's access from the database into the
                // view. The assertions read the tree right after it returns.
                DomainProvider.ResolvePresenter<ToolbarAccessPresenter>(dataSource, new ToolbarAccessIdentifier { User = 7, Name = "Анна", ObjectCode = "DOC", ObjectName = "Документ" }).BeginOpen();
                var tree = Field<MonoTree>(view, "ultraObjTree");
                // Tree nodes follow the buttons' orders column, so index 0 is ADD and index 1 is
                // DEL.
                Assert.Equal(CheckState.Checked, tree.Nodes[0].CheckedState);
                Assert.Equal(CheckState.Unchecked, tree.Nodes[1].CheckedState);

                // Checking DEL makes the view dirty, which is what enables Apply.
                tree.Nodes[1].CheckedState = CheckState.Checked;
                var apply = Field<MonoButton>(view, "btnApply");
                Assert.True(apply.Enabled);
                apply.PerformClick();

                // The DEL row did not exist before, so reading access 1 for it shows that the
                // Apply click inserted it.
                Assert.Equal(1, Run(m_db, "select access from dbo.toolbar_access where user_id = 7 and code = 'DEL'"));
                Assert.False(apply.Enabled);
            }
            finally
            {
                view.Dispose();
            }
        }

        // A user's access to the objects: a right checked for the active object and applied is saved
        // for the user with the rights the object had.
        [Fact]
        public void ObjAccessSavesTheRightsCheckedForTheObject()
        {
            Application.Init();
            var dataSource = CreateDatabase("obj_access.sql");
            // The two options are the bits 1 and 2. User 7 starts with access 1 on link 1, so
            // checking Запись (2) on top of the stored Чтение (1) should save 1 | 2 = 3.
            Run(m_db, "insert into dbo.access_options (value, name, orders) values (1, 'Чтение', 0), (2, 'Запись', 1);" +
                "insert into dbo.access_objects (link, code, name, access_base) values (1, 'DOC', 'Документы', 3);" +
                "insert into dbo.obj_access values (7, 1, 1)");
            var view = new ObjAccessView();
            ViewProvider.RegisterView<IObjAccessView>(view);
            DomainProvider.RegisterSimplePresenterExtender(null);
            try
            {
                DomainProvider.ResolvePresenter<ObjAccessPresenter>(dataSource, new ObjAccessIdentifier { User = 7, Name = "Анна" }).BeginOpen();
                // The editors follow the options' orders column: Чтение first, Запись second.
                var editors = Field<List<MonoCheckEditor>>(view, "m_ucEditors");
                Assert.Equal(new[] { "Чтение", "Запись" }, editors.ConvertAll(e => e.Text));
                editors[1].Checked = true;
                Field<MonoButton>(view, "btnApply").PerformClick();

                Assert.Equal(3, Run(m_db, "select access from dbo.obj_access where user_id = 7 and link = 1"));
            }
            finally
            {
                view.Dispose();
            }
        }
            // Taking a right away from the active object (the toolbar's «Сбросить доступ на текущий объект», the
        // rights chosen in its dialog): a right kept inverted (inv) is taken away by setting its bit, not by
        // clearing it (clearing it gave the right).
        [Fact]
        public void ObjAccessResetTakesAwayAnInvertedRight()
        {
            Application.Init();
            var dataSource = CreateDatabase("obj_access.sql");
            // Here Запись has inv 2, so its bit is stored inverted. The stored access 1 has bit 2
            // clear, so both rights show as given.
            Run(m_db, "insert into dbo.access_options (value, name, inv, orders) values (1, 'Чтение', 0, 0), (2, 'Запись', 2, 1);" +
                "insert into dbo.access_objects (link, code, name, access_base) values (1, 'DOC', 'Документы', 3);" +
                "insert into dbo.obj_access values (7, 1, 1)");
            var view = new ObjAccessView();
            ViewProvider.RegisterView<IObjAccessView>(view);
            DomainProvider.RegisterSimplePresenterExtender(null);
            // The choice form is taken before the presenter opens, so the timer can reach its Gtk
            // dialog once the reset shows it modally.
            var choice = Field<MonoForm>(view, "m_formSel");
            // The callback fires every 200 ms, including while the modal dialog runs its own loop.
            // Returning true keeps it firing until the finally block removes it.
            var watch = GLib.Timeout.Add(200, () =>
            {
                // m_dialog is read again on each tick because it only has a visible dialog while
                // the form is shown.
                var dialog = (Gtk.Dialog)typeof(MonoForm).GetField("m_dialog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(choice);
                if (dialog != null && dialog.Visible)
                {
                    dialog.Data["DialogResult"] = MonoDialogResult.OK; // the dialog's OK, all rights checked
                    dialog.Respond(Gtk.ResponseType.Ok);
                }
                return true;
            });
            try
            {
                DomainProvider.ResolvePresenter<ObjAccessPresenter>(dataSource, new ObjAccessIdentifier { User = 7, Name = "Анна" }).BeginOpen();
                var editors = Field<List<MonoCheckEditor>>(view, "m_ucEditors");
                // Both editors are checked even though bit 2 is clear in the stored value, because
                // Запись is inverted.
                Assert.True(editors[0].Checked && editors[1].Checked);
                var toolbars = Field<ToolbarsManager>(view, "mainToolbarsManager");
                // The private handler runs as a click on btoolResetCurrent would. It opens the
                // choice dialog and returns after the timer answers OK with every right chosen.
                typeof(ObjAccessView).GetMethod("UltraToolbarsManager1_ToolClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(view, new object[] { toolbars, new ToolClickEventArgs(toolbars.Tools["btoolResetCurrent"]) });
                Field<MonoButton>(view, "btnApply").PerformClick();

                // Starting from 1: taking Чтение clears bit 1 to give 0, and taking the inverted
                // Запись sets bit 2 to give 2.
                Assert.Equal(2, Run(m_db, "select access from dbo.obj_access where user_id = 7 and link = 1"));
            }
            finally
            {
                // The watch is removed so it cannot keep answering dialogs in later tests.
                GLib.Source.Remove(watch);
                view.Dispose();
            }
        }
    }
}
