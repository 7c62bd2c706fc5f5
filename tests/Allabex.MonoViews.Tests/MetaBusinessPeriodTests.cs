/*
 * Gives each test a fresh database holding the user's business-period settings (begin, end and
 * working date) and starts the real application signed in to it. A GLib timer then drives the
 * BUSINESS_PERIOD toolbar boxes through several paths: the toolbar manager's private FireEvent, a
 * tool's protected edit-mode hook, and raw GDK key and focus events written into native event
 * structs. Each timer ends by firing the File/Exit tool click so that Run returns. The tests then
 * read the stored values back through dbo.get_val and BusinessPeriod.CurrentDate. Dispose drops
 * the database and deletes the config file and any profile files the test added.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers;
using Allabex.Core.MonoControls.Grid.Renderers;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.Personalization;
using Allabex.DbClient;
using Allabex.Meta.DomainModels.BusinessPeriodModel;
using Npgsql;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // The working business period on the main window's toolbar (072 BusinessPeriodView), which the budget
    // add-in opens when the main menu has opened: it shows the user's BUSINESS_PERIOD settings (045
    // sql/user_settings.sql in a database of its own), puts a day picked in its calendar into the box and
    // saves a working date the user enters.
    [Collection("start")]
    public class MetaBusinessPeriodTests : IDisposable
    {
        /// <summary>
        /// Connection settings come from the standard PG environment variables, falling back to a
        /// local server with default superuser credentials.
        /// </summary>
        private static readonly string Host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";
        private static readonly string User = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres";
        private static readonly string Password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres";
        /// <summary>
        /// The hex suffix from a fresh GUID gives each test instance its own database, so the saved
        /// dates of one test never reach another.
        /// </summary>
        private readonly string m_db = "business_period_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string m_config = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// The profile snapshot lets Dispose delete only the files this test created.
        /// </summary>
        private readonly string[] m_profiles = ListProfiles();
        private readonly AddinRegistryFixture m_registry;

        private static string[] ListProfiles()
        {
            var path = Profile<object>.ProfilePath;
            return Directory.Exists(path) ? Directory.GetFiles(path) : new string[0];
        }

        /// <summary>
        /// Returns the first column of the first row, so the same helper runs the setup scripts
        /// (its result ignored) and reads a setting back in the asserts.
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

        public MetaBusinessPeriodTests(AddinRegistryFixture registry)
        {
            m_registry = registry;
            // The database is created from the "postgres" maintenance database because the new
            // database doesn't exist yet.
            Run("postgres", "create database " + m_db);
            // The trimmed output folder is climbed five levels to the folder holding the numbered
            // projects.
            var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Parent.Parent.Parent.Parent.FullName;
            Run(m_db, File.ReadAllText(Path.Combine(root, "087_AllabexCore", "sql", "main_menu.sql")) + File.ReadAllText(Path.Combine(root, "087_AllabexCore", "sql", "navigator.sql"))
                + File.ReadAllText(Path.Combine(root, "045_AllabexWebNextCore", "sql", "user_settings.sql")));
            // The settings are stored as yyyy-MM-dd text; the asserts expect get_val to return
            // text in the same form.
            Run(m_db, "insert into dbo.sys_obj_settings values ('BUSINESS_PERIOD', 'BEGIN_DATE', -1, '2024-01-01'),"
                + " ('BUSINESS_PERIOD', 'END_DATE', -1, '2024-06-30'), ('BUSINESS_PERIOD', 'CURRENT_DATE', -1, '2024-03-01')");
        }

        public void Dispose()
        {
            // Clearing the pools and dropping with force keep open application connections from
            // blocking the drop.
            NpgsqlConnection.ClearAllPools();
            Run("postgres", "drop database if exists " + m_db + " with (force)");
            File.Delete(m_config);
            foreach (var file in ListProfiles().Except(m_profiles))
                File.Delete(file);
        }

        /// <summary>
        /// Sets up the application without updates, with its configuration, add-in registry and
        /// sign-in pointed at this test's files and database.
        /// </summary>
        private class SignedInApplication : MonoApplication<SystemSettings, PlatformConfigSection>
        {
            public string ConfigPath;
            public string RegistryPath;
            public string Database;

            protected override string ConfigurationFile { get { return ConfigPath; } }

            protected override string AddinRegistryPath { get { return RegistryPath; } }

            protected override void InitUpdate() { }

            /// <summary>
            /// Writes the test database's connection settings and marks the session as
            /// authenticated, instead of showing a login dialog.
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
        public void MainWindowShowsTheBusinessPeriodAndSavesAnEnteredWorkingDate()
        {
            var application = SmartApplication.Create<SignedInApplication>();
            application.ConfigPath = m_config;
            application.RegistryPath = m_registry.Path;
            application.Database = m_db;
            Assert.True(application.Init());
            string[] shown = null;
            string picked = null;
            var tries = 0;
            // The callback runs on the main loop every 500 ms and is rescheduled as long as it
            // returns true.
            GLib.Timeout.Add(500, () =>
            {
                var utm = CommonUI.ToolbarsManager;
                // A missing toolbar manager or toolbar counts as not ready. The check retries on
                // ticks 1 to 59; on the 60th tick it falls through, and the indexing below fails.
                if (utm?.Toolbars.Exists("BUSINESS_PERIOD") != true && ++tries < 60) return true;
                var tools = utm.Toolbars["BUSINESS_PERIOD"].Tools;
                // Positions 1, 3 and 5 are read as the working, begin and end date boxes, in the
                // order the assert compares them.
                shown = new[] { 1, 3, 5 }.Select(i => ((ComboBoxTool)tools[i]).Value.ToString()).ToArray();
                var current = (ComboBoxTool)tools[1];
                // the working date's drop-down opens the calendar (065's task); a picked day goes into the box
                var before = Gtk.Window.ListToplevels();
                // FireEvent is private, so it is found once by reflection and reused for both the
                // drop-down and the Exit click.
                var fire = typeof(ToolbarsManager).GetMethod("FireEvent", BindingFlags.NonPublic | BindingFlags.Instance);
                // Raising BeforeToolDropdown on the working-date box is what opens its calendar
                // window.
                fire.Invoke(utm, new object[] { ToolbarEventIds.BeforeToolDropdown, new BeforeToolDropdownEventArgs(current, null) });
                // The calendar is the FormCalendar top-level window that wasn't there before the
                // drop-down. If none opened, calendar is null, picked keeps the seeded date, and
                // the assert fails.
                var calendar = Gtk.Window.ListToplevels().OfType<FormCalendar>().SingleOrDefault(w => Array.IndexOf(before, w) < 0);
                // Day 20 is picked in the calendar's month; the assert expects the seeded working
                // date with its day replaced by 20.
                calendar?.Calendar.SelectDay(20);
                picked = current.Value.ToString();
                calendar?.PopDown();
                // the working date typed in and its box left
                current.Value = new DateTime(2024, 4, 10).ToShortDateString();
                // The protected exit-edit-mode hook is invoked as leaving the box would invoke it;
                // this is the step expected to save the typed working date.
                typeof(ToolBase).GetMethod("OnBeforeToolExitEditMode", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(current, new object[] { new BeforeToolExitEditModeEventArgs(current, false, false) });
                // The File/Exit click closes the application, so Run returns and the asserts can
                // run.
                fire.Invoke(utm, new object[] { ToolbarEventIds.ToolClick, new ToolClickEventArgs(utm.Tools["MENU_FILE_EXIT"]) });
                return false;
            });

            application.Run<MainForm>();

            // The boxes show dates in the current culture's short format, so the expected values
            // are formatted the same way.
            Assert.Equal(new[] { new DateTime(2024, 3, 1), new DateTime(2024, 1, 1), new DateTime(2024, 6, 30) }.Select(d => d.ToShortDateString()), shown);
            Assert.Equal(new DateTime(2024, 3, 20).ToShortDateString(), picked);
            // The saved value is read back from the database as text.
            Assert.Equal("2024-04-10", Run(m_db, "select dbo.get_val('BUSINESS_PERIOD', 'CURRENT_DATE', 0)"));
            // The shared BusinessPeriod state must hold the new working date too, not only the
            // database.
            Assert.Equal(new DateTime(2024, 4, 10), BusinessPeriod.CurrentDate);
        }

        [Fact]
        public void TypedWorkingDateIsSavedOnEnterAndTypedEndDateWhenItsBoxIsLeft()
        {
            var application = SmartApplication.Create<SignedInApplication>();
            application.ConfigPath = m_config;
            application.RegistryPath = m_registry.Path;
            application.Database = m_db;
            Assert.True(application.Init());
            var tries = 0;
            GLib.Timeout.Add(500, () =>
            {
                var utm = CommonUI.ToolbarsManager;
                if (utm?.Toolbars.Exists("BUSINESS_PERIOD") != true && ++tries < 60) return true;
                var tools = utm.Toolbars["BUSINESS_PERIOD"].Tools;
                // The private Widget property and m_entry field reach the GTK entry behind each
                // combo tool, so the test can type into it.
                var widget = typeof(ToolBase).GetProperty("Widget", BindingFlags.NonPublic | BindingFlags.Instance);
                var field = typeof(ComboBoxToolWidget).GetField("m_entry", BindingFlags.NonPublic | BindingFlags.Instance);
                // the working date typed and Enter pressed in its box
                var entry = (Gtk.Entry)field.GetValue(widget.GetValue(tools[1]));
                entry.Text = new DateTime(2024, 5, 15).ToShortDateString();
                // GDK allocates an empty key-press event. Its fields are written at GdkEventKey
                // byte offsets that assume 64-bit pointers: the window at 8, keyval at 28 and
                // hardware_keycode at 48.
                var key = (Gdk.EventKey)Gdk.EventHelper.New(Gdk.EventType.KeyPress);
                Marshal.WriteIntPtr(key.Handle, 8, entry.GdkWindow.Handle); // GdkEventKey.window (the event is not freed)
                Marshal.WriteInt32(key.Handle, 28, (int)Gdk.Key.Return); // GdkEventKey.keyval
                Marshal.WriteInt16(key.Handle, 48, (short)Gdk.Keymap.Default.GetEntriesForKeyval((uint)Gdk.Key.Return)[0].Keycode); // GdkEventKey.hardware_keycode: the entry's key bindings match it
                // ProcessEvent delivers the key synchronously, so Enter has been handled before
                // the end-date box is touched.
                entry.ProcessEvent(key);
                // the end date typed and its box left (Tab or a click away take its focus)
                entry = (Gtk.Entry)field.GetValue(widget.GetValue(tools[5]));
                entry.Text = new DateTime(2024, 12, 20).ToShortDateString();
                // The focus event goes straight to the end-date entry, as if the user left it
                // without pressing Enter.
                var focus = Gdk.EventHelper.New(Gdk.EventType.FocusChange);
                Marshal.WriteIntPtr(focus.Handle, 8, entry.GdkWindow.Handle); // GdkEventFocus.window; its in is 0: focus out
                entry.ProcessEvent(focus);
                var fire = typeof(ToolbarsManager).GetMethod("FireEvent", BindingFlags.NonPublic | BindingFlags.Instance);
                fire.Invoke(utm, new object[] { ToolbarEventIds.ToolClick, new ToolClickEventArgs(utm.Tools["MENU_FILE_EXIT"]) });
                return false;
            });

            application.Run<MainForm>();

            // The working date was saved on Enter, and the end date when its box lost focus.
            Assert.Equal("2024-05-15", Run(m_db, "select dbo.get_val('BUSINESS_PERIOD', 'CURRENT_DATE', 0)"));
            Assert.Equal("2024-12-20", Run(m_db, "select dbo.get_val('BUSINESS_PERIOD', 'END_DATE', 0)"));
            Assert.Equal(new DateTime(2024, 5, 15), BusinessPeriod.CurrentDate);
        }

        // Keys typed in the boxes raise 064's ToolKeyPress, which 072 handles: Tab steps to the next box (and
        // the box left saves its date; one left empty keeps its date and the focus), a letter is swallowed,
        // digits are written through the calendar mask, and Enter saves the end date.
        [Fact]
        public void TabStepsThroughTheDateBoxesLettersAreSwallowedAndTypedDigitsAreSaved()
        {
            var application = SmartApplication.Create<SignedInApplication>();
            application.ConfigPath = m_config;
            application.RegistryPath = m_registry.Path;
            application.Database = m_db;
            Assert.True(application.Init());
            var tries = 0;
            // After each key press this records the index of the focused box; IndexOf gives -1
            // when the focus isn't one of the three entries.
            var focused = new System.Collections.Generic.List<int>();
            string begin = null, end = null, shown = null, restored = null;
            GLib.Timeout.Add(500, () =>
            {
                var utm = CommonUI.ToolbarsManager;
                if (utm?.Toolbars.Exists("BUSINESS_PERIOD") != true && ++tries < 60) return true;
                var tools = utm.Toolbars["BUSINESS_PERIOD"].Tools;
                var widget = typeof(ToolBase).GetProperty("Widget", BindingFlags.NonPublic | BindingFlags.Instance);
                var field = typeof(ComboBoxToolWidget).GetField("m_entry", BindingFlags.NonPublic | BindingFlags.Instance);
                var entries = new[] { 1, 3, 5 }.Select(i => (Gtk.Entry)field.GetValue(widget.GetValue(tools[i]))).ToList();
                // The entries' top-level widget is the main window, which receives the raw events
                // and routes them.
                var window = (Gtk.Window)entries[0].Toplevel;
                var focus = Gdk.EventHelper.New(Gdk.EventType.FocusChange);
                Marshal.WriteIntPtr(focus.Handle, 8, window.GdkWindow.Handle); // GdkEventFocus.window
                // Offset 18 is GdkEventFocus.in; setting it to 1 makes the window treat itself as
                // focused so it forwards keys to its focus widget.
                Marshal.WriteInt16(focus.Handle, 18, 1); // GdkEventFocus.in: the window has the focus, as a window manager gives it
                window.ProcessEvent(focus);
                // Each key is built the same way as a real key press but sent to the window, so
                // focus handling and Tab navigation take part.
                Action<Gdk.Key> press = k =>
                {
                    var key = (Gdk.EventKey)Gdk.EventHelper.New(Gdk.EventType.KeyPress);
                    Marshal.WriteIntPtr(key.Handle, 8, window.GdkWindow.Handle); // GdkEventKey.window (the event is not freed)
                    Marshal.WriteInt32(key.Handle, 28, (int)k); // GdkEventKey.keyval
                    Marshal.WriteInt16(key.Handle, 48, (short)Gdk.Keymap.Default.GetEntriesForKeyval((uint)k)[0].Keycode); // GdkEventKey.hardware_keycode
                    window.ProcessEvent(key); // the window passes it to its focus widget
                    focused.Add(entries.IndexOf(window.Focus as Gtk.Entry));
                };
                entries[0].GrabFocus();
                shown = entries[0].Text;
                // Clearing the working date and pressing Tab tests the refusal: the focus record
                // gets 0, and restored must equal shown.
                entries[0].Text = "";
                press(Gdk.Key.Tab); // an empty date is refused: the box keeps its date and the focus
                restored = entries[0].Text;
                entries[0].Text = new DateTime(2024, 5, 15).ToShortDateString();
                // This Tab now leaves a valid working date, which saves it, and moves to the begin
                // box (1); the letter x is swallowed, leaving the focus on 1 and the begin date
                // unchanged.
                press(Gdk.Key.Tab);
                press(Gdk.Key.x);
                begin = entries[1].Text;
                // Tab moves to the end box (2), and each of the four digits keeps the focus there,
                // adding 2 four times.
                press(Gdk.Key.Tab);
                foreach (var k in new[] { Gdk.Key.Key_2, Gdk.Key.Key_0, Gdk.Key.Key_1, Gdk.Key.Key_2 }) // over the selected 30.06.2024
                    press(k);
                end = entries[2].Text;
                // Enter saves the end date; the final 0 in the focus record shows the focus back
                // on the working-date box.
                press(Gdk.Key.Return);
                var fire = typeof(ToolbarsManager).GetMethod("FireEvent", BindingFlags.NonPublic | BindingFlags.Instance);
                fire.Invoke(utm, new object[] { ToolbarEventIds.ToolClick, new ToolClickEventArgs(utm.Tools["MENU_FILE_EXIT"]) });
                return false;
            });

            application.Run<MainForm>();

            // Traced: refused Tab 0, Tab 1, x 1, Tab 2, four digits 2, 2, 2, 2, Return 0, for nine
            // entries in all.
            Assert.Equal(new[] { 0, 1, 1, 2, 2, 2, 2, 2, 0 }, focused);
            Assert.Equal(shown, restored);
            // The begin date stays at its seeded value because the swallowed letter changed
            // nothing.
            Assert.Equal(new DateTime(2024, 1, 1).ToShortDateString(), begin);
            Assert.Equal(new DateTime(2024, 12, 20).ToShortDateString(), end);
            // The working date was saved when its box was left by the second Tab.
            Assert.Equal("2024-05-15", Run(m_db, "select dbo.get_val('BUSINESS_PERIOD', 'CURRENT_DATE', 0)"));
            Assert.Equal("2024-12-20", Run(m_db, "select dbo.get_val('BUSINESS_PERIOD', 'END_DATE', 0)"));
        }
    }
}
