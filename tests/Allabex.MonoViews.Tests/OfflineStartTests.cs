/*
 * Starts the whole desktop application against a fresh database built from the main-menu,
 * navigator and user-settings scripts. It uses an empty configuration file and a saved settings
 * file with IsOffline set to True. OfflineApplication supplies those paths and fills the
 * connection settings in Authenticate without any login step. A GLib timer polls until the main
 * menu toolbar exists, reads the offline flag and the Offline status panel's picture, then fires
 * the File-Exit tool so that Run returns to the assertions. Dispose drops the database, deletes
 * both temp files, restores SystemSettings.ConfigurationFile and deletes only the profile files
 * that appeared during the test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.Personalization;
using Allabex.DbClient;
using Npgsql;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // A start in offline mode (saved in the settings): the main window's status bar shows the offline
    // picture, which the desktop start's own resource registration (Allabex.Core.Resources) supplies.
    [Collection("start")]
    public class OfflineStartTests : IDisposable
    {
        private static readonly string Host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";
        private static readonly string User = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres";
        private static readonly string Password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres";
        /// <summary>
        /// A unique database name per test instance: "offline_" plus eight hex digits of a new
        /// GUID.
        /// </summary>
        private readonly string m_db = "offline_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Two random temp paths: one for the application's configuration file and one for the
        /// saved user settings.
        /// </summary>
        private readonly string m_config = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string m_saved = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// The static setting is captured when the instance is built so that Dispose can restore
        /// it.
        /// </summary>
        private readonly string m_savedBefore = SystemSettings.ConfigurationFile;
        /// <summary>
        /// A snapshot of the profile files before the test. Dispose deletes only the files not in
        /// it.
        /// </summary>
        private readonly string[] m_profiles = ListProfiles();
        /// <summary>
        /// The add-in registry path comes from the fixture passed to the constructor and is handed
        /// to the application.
        /// </summary>
        private readonly AddinRegistryFixture m_registry;

        private static string[] ListProfiles()
        {
            var path = Profile<object>.ProfilePath;
            // A missing profile directory counts as no files, so both the snapshot and the later
            // comparison work before the directory exists.
            return Directory.Exists(path) ? Directory.GetFiles(path) : new string[0];
        }

        /// <summary>
        /// Runs the SQL on an unpooled connection and discards any result; the scripts and the DDL
        /// need none.
        /// </summary>
        private static void Run(string db, string sql)
        {
            var builder = new NpgsqlConnectionStringBuilder { Host = Host, Database = db, Username = User, Password = Password, Pooling = false };
            using (var connection = new NpgsqlConnection(builder.ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        public OfflineStartTests(AddinRegistryFixture registry)
        {
            m_registry = registry;
            Run("postgres", "create database " + m_db);
            // Five parents up from the test binaries' directory is the root that holds both script
            // folders.
            var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Parent.Parent.Parent.Parent.FullName;
            Run(m_db, File.ReadAllText(Path.Combine(root, "087_AllabexCore", "sql", "main_menu.sql")));
            Run(m_db, File.ReadAllText(Path.Combine(root, "087_AllabexCore", "sql", "navigator.sql")));
            Run(m_db, File.ReadAllText(Path.Combine(root, "045_AllabexWebNextCore", "sql", "user_settings.sql")));
            // The smallest valid configuration document, with nothing configured.
            File.WriteAllText(m_config, "<configuration />");
            // the user's saved settings: offline mode
            File.WriteAllText(m_saved, "<ArrayOfString><string>IsOffline</string><string>True</string></ArrayOfString>");
            // The saved settings are read from this file. Dispose puts the previous path back.
            SystemSettings.ConfigurationFile = m_saved;
        }

        public void Dispose()
        {
            NpgsqlConnection.ClearAllPools();
            Run("postgres", "drop database if exists " + m_db + " with (force)");
            File.Delete(m_config);
            File.Delete(m_saved);
            SystemSettings.ConfigurationFile = m_savedBefore;
            foreach (var file in ListProfiles().Except(m_profiles))
                File.Delete(file);
        }

        private class OfflineApplication : MonoApplication<SystemSettings, PlatformConfigSection>
        {
            /// <summary>
            /// These fields are filled after Create and before Init. The overrides below read them.
            /// </summary>
            public string ConfigPath;
            public string RegistryPath;
            public string Database;

            protected override string ConfigurationFile { get { return ConfigPath; } }

            protected override string AddinRegistryPath { get { return RegistryPath; } }

            /// <summary>
            /// An empty override, so Init runs no update step.
            /// </summary>
            protected override void InitUpdate() { }

            /// <summary>
            /// Instead of asking for credentials, fills the shared connection settings with the
            /// test server and database and marks the application state as authenticated.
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
        public void OfflineMainWindowShowsTheOfflinePicture()
        {
            var application = SmartApplication.Create<OfflineApplication>();
            application.ConfigPath = m_config;
            application.RegistryPath = m_registry.Path;
            application.Database = m_db;
            // Init must succeed before Run. The configuration and registry overrides already
            // return the test's paths by then.
            Assert.True(application.Init());
            MonoPictureBox picture = null;
            var offline = false;
            var tries = 0;
            // The callback runs every 500 ms on the GTK main loop while Run blocks. Returning true
            // repeats it and false stops it.
            GLib.Timeout.Add(500, () =>
            {
                // "!= true" also covers a null ToolbarsManager. After 60 tries, about 30 seconds,
                // it reads the state anyway.
                if (CommonUI.ToolbarsManager?.Toolbars.Exists("MAINMENU") != true && ++tries < 60) return true; // the window comes up late on a slow machine
                offline = CustomSettings<SystemSettings, PlatformConfigSection>.Config.IsOffline;
                picture = CommonUI.StatusBarManager.StatusBar.GetStatusPanel("Offline").Control as MonoPictureBox;
                var utm = CommonUI.ToolbarsManager;
                // FireEvent is private. Raising ToolClick for MENU_FILE_EXIT acts like choosing
                // the menu item, which ends the main loop.
                typeof(ToolbarsManager).GetMethod("FireEvent", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(utm, new object[] { ToolbarEventIds.ToolClick, new ToolClickEventArgs(utm.Tools["MENU_FILE_EXIT"]) });
                return false;
            });

            // Blocks until the exit tool closes the main form. The timer has filled offline and
            // picture by then.
            application.Run<MainForm>();

            Assert.True(offline);
            Assert.NotNull(picture.Image);
        }
    }
}
