/*
 * Runs the budget client's login window against a PostgreSQL database and role that each test
 * instance creates for itself. The constructor does the setup: it snapshots three local settings
 * files, creates the database and the role, loads the sign-in schema from a folder above bin, and
 * adds a sys_users row for the role. Dispose drops the database and the role, deletes any profile
 * files the run added, and restores or removes the snapshotted files. The test drives the window
 * through GLib timeouts that fire inside the modal ShowLogin loop, while a stub chooser records
 * every message box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Allabex.Budget.Mono2.Addin;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.MonoViews.Utils;
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;
using Allabex.Core.Personalization;
using Allabex.Core.Utils;
using Allabex.DbClient;
using Npgsql;
using Application = Gtk.Application;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // The budget client's sign-in to its database on the PostgreSQL server of the tests (PGHOST/PGUSER/PGPASSWORD),
    // in a database of its own with the sign-in schema of 045 (sql/login.sql) and a user role.
    public class BudgetLoginTests : IDisposable
    {
        private static readonly string Host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";
        /// <summary>
        /// The random hex suffix keeps names apart between instances; these names are later pasted
        /// unquoted into SQL.
        /// </summary>
        private readonly string m_db = "budget_login_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// The leading letter keeps the role a valid unquoted identifier even when the hex suffix
        /// starts with a digit.
        /// </summary>
        private readonly string m_role = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Maps each settings file to its earlier bytes, or to null when it did not exist, so
        /// Dispose knows whether to restore the file or delete it.
        /// </summary>
        private readonly Dictionary<string, byte[]> m_saved = new Dictionary<string, byte[]>();
        // Closing the window saves its layout among the user's profiles; the files the test adds are removed.
        private readonly string[] m_profiles = ListProfiles();

        /// <summary>
        /// Returns an empty array while the profile folder does not exist yet, so the Except in
        /// Dispose still works.
        /// </summary>
        private static string[] ListProfiles()
        {
            var path = Profile<object>.ProfilePath;
            return Directory.Exists(path) ? Directory.GetFiles(path) : new string[0];
        }

        /// <summary>
        /// Admin credentials with pooling off, so each Run closes its physical connection instead
        /// of leaving it in a pool attached to the database.
        /// </summary>
        private static string Admin(string db)
        {
            return new NpgsqlConnectionStringBuilder
            {
                Host = Host, Database = db, Pooling = false,
                Username = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres",
                Password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres"
            }.ConnectionString;
        }

        /// <summary>
        /// One batch per connection; the parameters are used only by the insert of the login row.
        /// </summary>
        private static void Run(string db, string sql, params NpgsqlParameter[] parameters)
        {
            using (var connection = new NpgsqlConnection(Admin(db)))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        public BudgetLoginTests()
        {
            foreach (var name in new[] { "LocalUsers.xml", "LocalDbServers.xml", "LocalDatabases.xml" })
            {
                var file = Path.Combine(PathHelper.ApplicationDataPath, name);
                m_saved[file] = File.Exists(file) ? File.ReadAllBytes(file) : null;
            }
            Run("postgres", "create database " + m_db);
            Run("postgres", "create role " + m_role + " login password 'right'");
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            // Walks five levels up from bin to the folder that holds 045_AllabexWebNextCore, then
            // loads its login.sql into the new database.
            Run(m_db, File.ReadAllText(Path.Combine(bin.Parent.Parent.Parent.Parent.Parent.FullName, "045_AllabexWebNextCore", "sql", "login.sql")));
            // The row is keyed by the role name, so the sign-in can find the user; the test later
            // expects a non-zero UserId.
            Run(m_db, "insert into dbo.sys_users (login, full_name) values (@login, 'Иванов')", new NpgsqlParameter("login", m_role));
        }

        public void Dispose()
        {
            // With (force), PostgreSQL ends any sessions still open on the database, for example
            // the client's, before dropping it.
            Run("postgres", "drop database if exists " + m_db + " with (force)");
            Run("postgres", "drop role if exists " + m_role);
            // Deletes only the files that were absent when the instance was built.
            foreach (var file in ListProfiles().Except(m_profiles))
                File.Delete(file);
            foreach (var pair in m_saved)
            {
                if (pair.Value == null)
                    File.Delete(pair.Key);
                else
                    File.WriteAllBytes(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Stands in for the message box and records every text. The first overload returns the
        /// 1-based index of the default button, so buttons {"OK","Cancel"} with default "Cancel"
        /// give 2, and an unknown default gives 0.
        /// </summary>
        private class RecordingChooseBox : IChooseBox
        {
            public readonly List<string> Texts = new List<string>();

            public int Show(string text, string caption, ChooseIcons icon, string defaultButton, params string[] arrayButtons)
            {
                Texts.Add(text);
                return Array.IndexOf(arrayButtons, defaultButton) + 1;
            }

            public int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton)
            {
                Texts.Add(text);
                return defaultButton;
            }
        }

        /// <summary>
        /// Reads a private instance field by name; a wrong name makes GetField return null, and the
        /// call then throws.
        /// </summary>
        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        // The login window of the budget client (its presenter resolved as the application does, with the
        // budget login model): a wrong password is refused with the window's own message and the window stays
        // open; the right one signs the user in, and the database tells who the user is.
        [Fact]
        public void WrongPasswordGetsTheConnectionErrorAndTheRightOneSignsIn()
        {
            Application.Init();
            // The global context and config are kept so the finally block can put them back even
            // when an assertion fails.
            var previous = ApplicationContext.Current;
            var config = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
            var chooser = new RecordingChooseBox();
            ChooseBox.InitChooseBox(chooser);
            // At the sign-in the application's main window has not set the GTK context yet: the sign-in runs
            // on the GTK thread.
            var context = System.Threading.SynchronizationContext.Current;
            // Clearing the context reproduces how the sign-in runs before the main window sets the
            // GTK context.
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                // The probe's context becomes current, so the sign-in writes its connection
                // settings there, where the last assertion reads them.
                ApplicationContext.Current = SmartApplication.Create<LoginViewTestsProbe>().ApplicationContext;
                // Points the login at the test database, with the role as user name; the password
                // is typed later by the timeouts.
                CustomSettings<SystemSettings, PlatformConfigSection>.Config = new PlatformConfigSection
                    { UserName = m_role, Server = Host, DataBase = m_db, DataSourceType = DataSourceTypes.Postgre };
                // as the budget application registers its models (BudgetApplicationTests.InitRegistersTheBudgetModule)
                Core.DomainControllers.ModelProvider.RegisterModels(typeof(BudgetLoginModel).Assembly);
                var presenter = (LoginPresenter)PresentableAuthorizer.ResolveLoginPresenter<LoginPresenter, LoginView>();
                presenter.AppUpdateProxy = new AppUpdateProxy(new AppUpdate());
                var view = new LoginView { Presenter = presenter };
                var wrongRefused = false;
                // Fires once, 300 ms into the loop that ShowLogin runs (returning false stops it),
                // and submits the wrong password.
                GLib.Timeout.Add(300, () =>
                {
                    ((MonoControl)Field(Field(view, "briefRegistrationControl"), "utePassword")).Text = "wrong";
                    ((MonoButton)Field(view, "btnOK")).PerformClick();
                    return false;
                });
                // Polls every 300 ms (returning true keeps it polling) until the chooser has
                // recorded a message. It then notes whether the window stayed open with OK
                // enabled, and submits the right password.
                GLib.Timeout.Add(300, () =>
                {
                    if (chooser.Texts.Count == 0)
                        return true;
                    wrongRefused = view.Visible && ((MonoButton)Field(view, "btnOK")).Enabled;
                    ((MonoControl)Field(Field(view, "briefRegistrationControl"), "utePassword")).Text = "right";
                    ((MonoButton)Field(view, "btnOK")).PerformClick();
                    return false;
                });

                // ShowLogin blocks in the GTK loop, where both timeouts run, until the window
                // closes; the test expects true after the second submit.
                Assert.True(view.ShowLogin());
                // Exactly one message, so the right password raised none.
                Assert.Equal(new[] { "Ошибка подключения" }, chooser.Texts);
                Assert.True(wrongRefused);
                // UserId is filled from the database only after a successful sign-in.
                Assert.NotEqual(0, ApplicationContext.Current.ConnectionSettings.UserId);
            }
            finally
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(context);
                ChooseBox.InitChooseBox(null);
                CustomSettings<SystemSettings, PlatformConfigSection>.Config = config;
                ApplicationContext.Current = previous;
            }
        }

        /// <summary>
        /// A probe application whose only setup is a fresh ProbeContext, used as the current
        /// context during the sign-in.
        /// </summary>
        private class LoginViewTestsProbe : ProbeApplication
        {
            public LoginViewTestsProbe()
            {
                ApplicationContext = new ProbeContext();
            }
        }
    }
}
