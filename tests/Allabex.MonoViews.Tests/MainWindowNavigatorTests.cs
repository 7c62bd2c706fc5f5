/*
 * Each test gets a throwaway PostgreSQL database loaded with the menu, navigator and user-settings
 * scripts and seeded with navigator nodes and access rows for the connecting user. It then starts
 * the real desktop application, whose sign-in is pointed at that database. Before entering the
 * blocking main loop, each test schedules a GLib timer. The timer polls until the navigator view
 * is visible, reads or drives its tree, and closes the main form so that Run returns. The values
 * the timer captured are then asserted. Dispose drops the database, deletes the temporary config
 * file and removes only the profile files that appeared after construction. The "start" collection
 * keeps these tests from running in parallel with other tests in that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dock;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoViews.ExplorerBar;
using Allabex.Core.MonoViews;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.Personalization;
using Allabex.Core.Tree;
using Allabex.DbClient;
using Npgsql;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // After sign-in the main window shows the navigator: the nodes the user has a right to, for his
    // complexes (087 sql/navigator.sql), a folder holding its nodes.
    [Collection("start")]
    public class MainWindowNavigatorTests : IDisposable
    {
        /// <summary>
        /// Connection settings come from the standard PG environment variables, falling back to a
        /// local server with default superuser credentials.
        /// </summary>
        private static readonly string Host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";
        private static readonly string User = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres";
        private static readonly string Password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres";
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own database name from the
        /// first eight hex digits of a fresh GUID. Because the name holds only letters, digits and
        /// an underscore, it can be concatenated into DDL, where identifiers can't be bound as
        /// parameters.
        /// </summary>
        private readonly string m_db = "navigator_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// GetRandomFileName gives an unused name in the temp folder; the application's
        /// configuration file is pointed here, and Dispose deletes it.
        /// </summary>
        private readonly string m_config = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// The snapshot of profile files taken before the test lets Dispose delete only the files
        /// the test added.
        /// </summary>
        private readonly string[] m_profiles = ListProfiles();
        private readonly AddinRegistryFixture m_registry;

        private static string[] ListProfiles()
        {
            // An absent profile directory counts as empty, so both the snapshot and the later
            // comparison still work on a first run.
            var path = Profile<object>.ProfilePath;
            return Directory.Exists(path) ? Directory.GetFiles(path) : new string[0];
        }

        /// <summary>
        /// Opens a fresh connection per call with pooling off, so no idle connection from this
        /// helper stays attached to the database that Dispose later drops.
        /// </summary>
        private static void Run(string db, string sql, params NpgsqlParameter[] parameters)
        {
            var builder = new NpgsqlConnectionStringBuilder { Host = Host, Database = db, Username = User, Password = Password, Pooling = false };
            using (var connection = new NpgsqlConnection(builder.ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                // Parameters are bound by name, for example @u in the access-row insert.
                command.Parameters.AddRange(parameters);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        public MainWindowNavigatorTests(AddinRegistryFixture registry)
        {
            m_registry = registry;
            // The new database doesn't exist yet, so it is created from a connection to the
            // "postgres" maintenance database.
            Run("postgres", "create database " + m_db);
            // The trailing separator is trimmed so that DirectoryInfo treats the output folder
            // itself as the leaf; the five Parent steps then climb from there to the folder
            // holding the numbered projects.
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            var sql = Path.Combine(bin.Parent.Parent.Parent.Parent.Parent.FullName, "087_AllabexCore", "sql");
            // The three scripts are joined and sent as one command; user_settings.sql is reached
            // from the sql folder by going up two levels into a sibling project.
            Run(m_db, File.ReadAllText(Path.Combine(sql, "main_menu.sql")) + File.ReadAllText(Path.Combine(sql, "navigator.sql"))
                + File.ReadAllText(Path.Combine(sql, "..", "..", "045_AllabexWebNextCore", "sql", "user_settings.sql")));
            // a folder with a document list, a node of another complex, a node without the user's right
            Run(m_db, "insert into dbo.navigator_nodes (link, self_link, code, name, node_stype, is_fold, complex_mask, orders) values"
                + " ('1', null, 'DOCS', 'Документы', 'NODE_FOLDER', true, 0, 1), ('2', '1', 'PAYMENTS', 'Платежи', 'NODE_DOC', false, 0, 1),"
                + " ('3', '1', 'SMEV', 'Запросы СМЭВ', 'NODE_DOC', false, 4, 2), ('4', null, 'ADMIN', 'Администрирование', 'NODE_FOLDER', true, 0, 2);"
                + " insert into dbo.navigator_access (user_name, link, access) values (@u, '1', 1), (@u, '2', 3), (@u, '3', 1)", new NpgsqlParameter("u", User));
        }

        /// <summary>
        /// Pools are cleared first, and "with (force)" ends any session still connected, so the
        /// application's leftover connections can't block the drop.
        /// </summary>
        public void Dispose()
        {
            NpgsqlConnection.ClearAllPools();
            Run("postgres", "drop database if exists " + m_db + " with (force)");
            File.Delete(m_config);
            // Only profile files missing from the constructor's snapshot are deleted; files that
            // existed before the test are left alone.
            foreach (var file in ListProfiles().Except(m_profiles))
                File.Delete(file);
        }

        // A desktop application without licence or updates; its sign-in connects to the test database.
        private class SignedInApplication : MonoApplication<SystemSettings, PlatformConfigSection>
        {
            /// <summary>
            /// The test sets these three fields after Create and before Init; the overrides below
            /// read them.
            /// </summary>
            public string ConfigPath;
            public string RegistryPath;
            public string Database;

            protected override string ConfigurationFile { get { return ConfigPath; } }

            protected override string AddinRegistryPath { get { return RegistryPath; } }

            /// <summary>
            /// The empty override turns off the update step.
            /// </summary>
            protected override void InitUpdate() { }

            /// <summary>
            /// Replaces the interactive sign-in: it writes the test database's connection settings
            /// into the shared context and then marks the session as authenticated.
            /// </summary>
            protected override void Authenticate()
            {
                var settings = ApplicationContext.ConnectionSettings;
                settings.DataSourceType = DataSourceTypes.Postgre;
                settings.Server = Host;
                settings.DataBase = Database;
                settings.UserName = User;
                settings.Password = Password;
                ApplicationState.IsAuthenticated = true;
            }
        }

        /// <summary>
        /// Performs a depth-first search for trees. A MonoTree is returned without descending into
        /// it, so a tree nested inside another tree is not reported. Callers use Single(), which
        /// requires exactly one tree under the view.
        /// </summary>
        private static IEnumerable<MonoTree> Trees(MonoControl control)
        {
            return control.Controls.Cast<MonoControl>().SelectMany(c => c is MonoTree ? new[] { (MonoTree)c } : Trees(c));
        }

        [Fact]
        public void MainWindowShowsTheUsersNavigatorNodes()
        {
            // The fields are set before Init so the configuration path, registry path and database
            // are in place when the application initialises.
            var application = SmartApplication.Create<SignedInApplication>();
            application.ConfigPath = m_config;
            application.RegistryPath = m_registry.Path;
            application.Database = m_db;
            Assert.True(application.Init());
            // The timer only records values; the assertions run after Run returns, once the main
            // loop has ended.
            List<string> top = null, docs = null;
            var shown = false;
            var tries = 0;
            // The callback runs on the main loop every 500 ms; returning true keeps it scheduled,
            // and returning false stops it.
            GLib.Timeout.Add(500, () =>
            {
                // A view that hasn't been created yet counts as not visible. The check retries on
                // ticks 1 to 59 (about 30 seconds); on the 60th tick it proceeds anyway, and the
                // following code then fails.
                if (!(((MonoControl)NavigatorPresenter.GetInstance().View)?.Visible ?? false) && ++tries < 60) return true; // the window comes up late on a slow machine
                var view = (MonoControl)NavigatorPresenter.GetInstance().View;
                var bar = view.Parent;
                // Walks up the parents until it reaches the main explorer bar; a null result means
                // the view isn't hosted in that bar.
                while (bar != null && bar != ExplorerBarManager.MainExplorerBar)
                    bar = bar.Parent;
                // To count as shown, the view must be visible, sit inside the main explorer bar,
                // and the dock manager must hold a pane keyed by MAIN_EXPLORERBAR_KEY.
                shown = view.Visible && bar != null && CommonUI.DockManager.DockAreas.All.OfType<MonoDockAreaPane>().Any(a => a.Key == ExplorerBarManager.MAIN_EXPLORERBAR_KEY);
                var nodes = Trees(view).Single().Nodes.Cast<MonoTreeNode>().ToList();
                top = nodes.Select(n => n.Text).ToList();
                // Each child of the first top-level node is rendered as "name:access" from its
                // tag. For example, PAYMENTS, seeded with access 3, becomes "Платежи:3".
                docs = nodes.First().Nodes.Cast<MonoTreeNode>().Select(n => ((INode<INavigationItem>)n.Tag).Data.Name + ":" + ((INode<INavigationItem>)n.Tag).Data.Access).ToList();
                // Closing the main form ends the main loop, so Run returns.
                CommonUI.MainForm.Close();
                return false;
            });

            application.Run<MainForm>();

            Assert.True(shown);
            Assert.Equal("Документы", top[0]);
            // ADMIN has no access row for the user, so it must not appear among the top-level
            // nodes.
            Assert.DoesNotContain("Администрирование", top);
            // SMEV has an access row but a non-zero complex_mask, so only PAYMENTS is expected
            // under the folder.
            Assert.Equal(new[] { "Платежи:3" }, docs);
            // the budget add-in's local dictionaries, appended once the navigator has opened
            Assert.Equal("Локальные справочники", top.Last());
        }

        // Opening a node runs the task it names, as a menu item does: "Выход" closes the main window.
        [Fact]
        public void OpeningANodeRunsItsTask()
        {
            // The EXIT node names the Core.ExitApp task. No parent link is given, and the test
            // looks for it among the top-level nodes.
            Run(m_db, "insert into dbo.navigator_nodes (link, code, name, plugin_name) values ('5', 'EXIT', 'Выход', 'Core.ExitApp');"
                + " insert into dbo.navigator_access (user_name, link, access) values (@u, '5', 1)", new NpgsqlParameter("u", User));
            var application = SmartApplication.Create<SignedInApplication>();
            application.ConfigPath = m_config;
            application.RegistryPath = m_registry.Path;
            application.Database = m_db;
            Assert.True(application.Init());
            bool closed = false, closedByTask = false;
            var tries = 0;
            GLib.Timeout.Add(500, () =>
            {
                if (!(((MonoControl)NavigatorPresenter.GetInstance().View)?.Visible ?? false) && ++tries < 60) return true; // the window comes up late on a slow machine
                var view = (MonoControl)NavigatorPresenter.GetInstance().View;
                var node = Trees(view).Single().Nodes.Cast<MonoTreeNode>().Single(n => n.Text == "Выход");
                // The handler is attached before the node is opened, so a close done during the
                // call is seen.
                CommonUI.MainForm.FormClosed += (s, e) => closed = true;
                // OpenNode is private, so it is invoked by reflection with the tree node, just as
                // the tree would open it.
                view.GetType().GetMethod("OpenNode", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { node });
                // This is read immediately after the call, so only a close done synchronously by
                // the task counts. The fallback Close below would set closed but not closedByTask.
                closedByTask = closed;
                if (!closed)
                    CommonUI.MainForm.Close();
                return false;
            });

            application.Run<MainForm>();

            Assert.True(closedByTask);
        }
    }
}
