/*
 * Tests against a PostgreSQL database that each test creates under a random name, loads with the
 * main menu, navigator and user settings scripts, and drops in Dispose. Connection values come
 * from the PG environment variables with local defaults. One test starts a full MonoApplication
 * whose sign-in points at that database, reads the main menu and toolbar from a timer and ends the
 * run by firing the exit item. The other calls MainMenuAdapter directly to check that a caller's
 * modification time decides whether the menu is read again. Dispose also removes the temporary
 * configuration file and any profile files the run added.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.Personalization;
using Allabex.DbClient;
using Npgsql;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // The main window after sign-in: its main menu and main toolbar come from the database's main menu
    // (087 sql/main_menu.sql, in a database of its own on the tests' PostgreSQL server), and a menu item
    // runs the task it names.
    [Collection("start")]
    public class MainWindowMenuTests : IDisposable
    {
        /// <summary>
        /// Environment variables take precedence, so the tests can target another server without
        /// code changes.
        /// </summary>
        private static readonly string Host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";
        private static readonly string User = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres";
        private static readonly string Password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres";
        /// <summary>
        /// Eight hex characters of a new GUID give every test instance its own database.
        /// </summary>
        private readonly string m_db = "main_menu_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Only a path in the temporary folder; the application is given it as its configuration
        /// file, and Dispose deletes it.
        /// </summary>
        private readonly string m_config = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string[] m_profiles = ListProfiles();
        /// <summary>
        /// Supplied by xUnit through the constructor; its Path is the add-in registry folder the
        /// application is given.
        /// </summary>
        private readonly AddinRegistryFixture m_registry;

        private static string[] ListProfiles()
        {
            var path = Profile<object>.ProfilePath;
            return Directory.Exists(path) ? Directory.GetFiles(path) : new string[0];
        }

        private static void Run(string db, string sql)
        {
            // Pooling is off so each call's connection is really closed, leaving no idle session
            // on the database that Dispose drops.
            var builder = new NpgsqlConnectionStringBuilder { Host = Host, Database = db, Username = User, Password = Password, Pooling = false };
            using (var connection = new NpgsqlConnection(builder.ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        public MainWindowMenuTests(AddinRegistryFixture registry)
        {
            m_registry = registry;
            // The database is created from the "postgres" maintenance database because the new one
            // does not exist yet.
            Run("postgres", "create database " + m_db);
            // The trailing separator is removed so that the Parent steps below count from the
            // output folder itself.
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            // Five levels above the output folder is where the test expects the 087_AllabexCore
            // and 045_AllabexWebNextCore folders holding these scripts.
            Run(m_db, File.ReadAllText(Path.Combine(bin.Parent.Parent.Parent.Parent.Parent.FullName, "087_AllabexCore", "sql", "main_menu.sql")));
            // the navigator the main window opens too (none of its nodes for the user)
            Run(m_db, File.ReadAllText(Path.Combine(bin.Parent.Parent.Parent.Parent.Parent.FullName, "087_AllabexCore", "sql", "navigator.sql")));
            // and the user's settings its business period is read from
            Run(m_db, File.ReadAllText(Path.Combine(bin.Parent.Parent.Parent.Parent.Parent.FullName, "045_AllabexWebNextCore", "sql", "user_settings.sql")));
        }

        public void Dispose()
        {
            // Clearing pools closes connections the adapter test may have left pooled, and "with
            // (force)" ends any other sessions so the drop does not fail on them.
            NpgsqlConnection.ClearAllPools();
            Run("postgres", "drop database if exists " + m_db + " with (force)");
            File.Delete(m_config);
            foreach (var file in ListProfiles().Except(m_profiles))
                File.Delete(file);
        }

        // A desktop application without licence or updates; its sign-in connects to the test database.
        private class SignedInApplication : MonoApplication<SystemSettings, PlatformConfigSection>
        {
            /// <summary>
            /// Set after Create and before Init, which reads them through ConfigurationFile and
            /// AddinRegistryPath.
            /// </summary>
            public string ConfigPath;
            public string RegistryPath;
            public string Database;

            protected override string ConfigurationFile { get { return ConfigPath; } }

            protected override string AddinRegistryPath { get { return RegistryPath; } }

            /// <summary>
            /// Left empty, so no updater is started.
            /// </summary>
            protected override void InitUpdate() { }

            /// <summary>
            /// Signs in without asking: the connection settings point at the test database and the
            /// state is marked authenticated.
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

        [Fact]
        public void MainWindowShowsTheDatabaseMenuAndExitClosesIt()
        {
            var application = SmartApplication.Create<SignedInApplication>();
            application.ConfigPath = m_config;
            application.RegistryPath = m_registry.Path;
            application.Database = m_db;
            // Init must succeed before Run; it reads the configuration file and the add-in
            // registry set above.
            Assert.True(application.Init());
            string[] pads = null, windowItems = null;
            var toolbar = false;
            var tries = 0;
            GLib.Timeout.Add(500, () =>
            {
                // Polls every 500 ms for up to 60 tries, about 30 seconds, then reads the menu
                // whether or not it appeared.
                if (CommonUI.ToolbarsManager?.Toolbars.Exists("MAINMENU") != true && ++tries < 60) return true; // the window comes up late on a slow machine
                var utm = CommonUI.ToolbarsManager;
                var menu = utm.Toolbars["MAINMENU"].Tools.Cast<ToolBase>().ToList();
                pads = menu.Select(t => t.SharedProps.Caption).ToArray();
                // menu[1] is the second pad, "Окна", whose items are checked below.
                windowItems = ((PopupMenuTool)menu[1]).Tools.Cast<ToolBase>().Select(t => t.SharedProps.Caption).ToArray();
                toolbar = utm.Toolbars.Exists("MAINTOOLBAR");
                // "Файл - Выход" clicked
                typeof(ToolbarsManager).GetMethod("FireEvent", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(utm, new object[] { ToolbarEventIds.ToolClick, new ToolClickEventArgs(utm.Tools["MENU_FILE_EXIT"]) });
                // Returning false stops the timer after this one pass.
                return false;
            });

            // Runs the main window until a task closes it.
            application.Run<MainForm>();

            Assert.Equal(new[] { "Файл", "Окна", "Справка" }, pads);
            Assert.Equal(new[] { "Каскад", "Мозаика", "Вкладки", "Закрыть все" }, windowItems);
            Assert.True(toolbar);
        }

        // A caller that keeps the menu read at its last change time gets "not modified" and no tree;
        // an older copy gets the menu again.
        [Fact]
        public void MenuUnchangedSinceTheCallersCopyIsNotReadAgain()
        {
            // Reads the menu through the adapter alone, with no application or window.
            var dataSource = new DataSource(new ConnectionSettings
                { DataSourceType = DataSourceTypes.Postgre, Server = Host, DataBase = m_db, UserName = User, Password = Password });
            var adapter = new MainMenuAdapter(new AdapterContext(dataSource, new DbAccessProvider()));
            // The first load has no verification, so it returns the tree and the menu's
            // modification time used below.
            var first = adapter.LoadOutcomeAsync(new CommandArguments(dataSource), new MainMenuIdentifier("smart")).Result;

            // With the caller's time equal to the menu's, the result is not modified and has no
            // tree; one second earlier the full tree is returned.
            var same = adapter.LoadOutcomeAsync(new CommandArguments(dataSource) { NeedVerification = true, ModificationTime = first.ModificationTime }, new MainMenuIdentifier("smart")).Result;
            var older = adapter.LoadOutcomeAsync(new CommandArguments(dataSource) { NeedVerification = true, ModificationTime = first.ModificationTime.AddSeconds(-1) }, new MainMenuIdentifier("smart")).Result;

            Assert.True(same.IsNotModified);
            Assert.Null(same.Tree);
            Assert.False(older.IsNotModified);
            // DirectChildren are the top-level pads of the tree.
            Assert.Equal(new[] { "Файл", "Окна", "Справка" }, older.Tree.DirectChildren.Nodes.Select(n => n.Data.Name).ToArray());
        }
    }
}
