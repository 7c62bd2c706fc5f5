/*
 * Drives views from the Budget assembly without presenters. Each test builds DataTables in the
 * shape the view reads and sets OutcomeInfo. It then calls Draw, and invokes the private OnLoad
 * where the view's setup runs on load. Toolbar clicks go through ToolbarsManager's private
 * FireEvent, and results are caught from the views' own events. ChooseBox is swapped for a box
 * that always answers, and reset to null in finally. BackgroundUpdateStartTests runs a whole
 * MonoApplication start with a temporary settings file and waits in the Gtk loop for the update to
 * end.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using Allabex.ApplicationUpdate.Mono;
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.MonoViews.UI;
using Allabex.Budget.Views;
using Allabex.Budget.Views.Events;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Objects;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.Views.Objects;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;

namespace Allabex.MonoViews.Tests
{
    // 062's views probed through their own joining.
    public class BatchReplacementAndLockedDayTests
    {
        /// <summary>
        /// Gives ApplicationContext.Current a value when no other test has set one; it adds no
        /// members.
        /// </summary>
        private class TestContext : ApplicationContext
        {
        }

        /// <summary>
        /// Both overloads return 1 without showing anything. The tests rely on that answer to pass
        /// the views' confirmations.
        /// </summary>
        private class AnsweringChooseBox : IChooseBox
        {
            public int Show(string text, string caption, ChooseIcons icon, string defaultButton, params string[] arrayButtons) => 1;

            public int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton) => 1;
        }

        // Batch replacement: picking the field to replace sets the option boxes by the field's mask (the
        // view's combo handler, which nothing hooked, now follows the pick once the form has loaded).
        [Fact]
        public void BatchReplacementFieldPickSetsTheOptionsByTheFieldsMask()
        {
            Application.Init();
            // An existing context is kept, so a context set elsewhere is not replaced.
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            // The single HEAD row holds the picked field and the two option flags, both "0" before
            // the pick.
            var head = data.Tables.Add("HEAD");
            foreach (var column in new[] { "object", "visiblemask", "IGNORE_OLD", "DROP_VALUE" })
                head.Columns.Add(column, typeof(string));
            head.Rows.Add("ACC", "0", "0", "0");
            // FIELDS describes the field ACC. Its OBJECT value matches the combo item added below,
            // so the pick finds this row.
            var fields = data.Tables.Add("FIELDS");
            foreach (var column in new[] { "OBJECT", "type", "visible", "dict_method", "lost_focus" })
                fields.Columns.Add(column, typeof(string));
            fields.Rows.Add("ACC", "varchar", "1", "", "");
            data.Tables.Add("OLDV").Columns.Add("value", typeof(string));
            data.Tables.Add("NEWV").Columns.Add("value", typeof(string));
            // Each of OLDV and NEWV gets one row, so its text editor has a value to bind to.
            data.Tables["OLDV"].Rows.Add("");
            data.Tables["NEWV"].Rows.Add("");
            // The aliases name the four tables in the order of names, with Order counted from 1.
            var aliases = new ObjectAliases();
            var names = new[] { "HEAD", "FIELDS", "OLDV", "NEWV" };
            for (var i = 0; i < names.Length; i++)
                aliases.Aliases.Add(new ObjectAliases.Alias { Order = i + 1, Name = names[i], KeyField = "" });
            // Each schema maps a control code to its control type and its table and column.
            // GetControlByCode finds the controls below by these codes.
            var schemas = new ControlSchemasDictionary
            {
                { "DOC_BATCH_REPLACE_FIELD", new ControlSchema2 { ObjectCode = "DOC_BATCH_REPLACE_FIELD", Type = ControlType.ComboBox, TableName = "HEAD", ColumnName = "object", KeyColumnName = "" } },
                { "DOC_BATCH_REPLACE_IGNORE_OLD", new ControlSchema2 { ObjectCode = "DOC_BATCH_REPLACE_IGNORE_OLD", Type = ControlType.CheckBox, TableName = "HEAD", ColumnName = "IGNORE_OLD", KeyColumnName = "" } },
                { "DOC_BATCH_REPLACE_DROP_VALUE", new ControlSchema2 { ObjectCode = "DOC_BATCH_REPLACE_DROP_VALUE", Type = ControlType.CheckBox, TableName = "HEAD", ColumnName = "DROP_VALUE", KeyColumnName = "" } },
                { "DOC_BATCH_REPLACE_OLD_VALUE", new ControlSchema2 { ObjectCode = "DOC_BATCH_REPLACE_OLD_VALUE", Type = ControlType.TextBoxEdit, TableName = "OLDV", ColumnName = "value", KeyColumnName = "" } },
                { "DOC_BATCH_REPLACE_NEW_VALUE", new ControlSchema2 { ObjectCode = "DOC_BATCH_REPLACE_NEW_VALUE", Type = ControlType.TextBoxEdit, TableName = "NEWV", ColumnName = "value", KeyColumnName = "" } },
            };
            var view = new BatchReplacementView
            {
                OutcomeInfo = new DocumentEditOutcomeInfo
                {
                    Outcome = new DocumentEditOutcome { Data = data },
                    DocumentSchema = new DocumentSchemaOutcome2 { ControlSchemas = schemas },
                    DocumentSettings = new DocumentSettingsOutcome { ObjectAliases = aliases },
                },
            };
            view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
            // OnLoad is private and no form shows the view, so it is called by reflection after
            // Draw has built the controls.
            typeof(BatchReplacementView).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { System.EventArgs.Empty });
            var combo = (KSComboEditor2)view.GetControlByCode("DOC_BATCH_REPLACE_FIELD");
            combo.Items.Add("ACC", "Счёт");

            // Selecting the item fires the view's combo handler, which sets the two option boxes
            // from the FIELDS row.
            combo.SelectedIndex = 0;

            var ignoreOld = (KSCheckEditor2)view.GetControlByCode("DOC_BATCH_REPLACE_IGNORE_OLD");
            var dropValue = (KSCheckEditor2)view.GetControlByCode("DOC_BATCH_REPLACE_DROP_VALUE");
            Assert.False(ignoreOld.Checked);
            Assert.True(ignoreOld.Enabled);
            Assert.True(dropValue.Checked);
            Assert.False(dropValue.Enabled);
        }

        // Closed days: the toolbar commands reach the view (nothing hooked its three toolbars' clicks): «Открыть
        // месяц» opens the month's closed days and «Сохранить», once confirmed, hands the change on; «Закрыть месяц»
        // asks for the level, «Настройки» for the settings list.
        [Fact]
        public void LockedDayToolbarCommandsRun()
        {
            Application.Init();
            ViewProvider.RegisterViews(typeof(LockedDayView).Assembly);
            var view = (LockedDayView)ViewProvider.ResolveView<ILockedDayView>();
            var accounts = new DataTable();
            foreach (var column in new[] { "ACCOUNT", "CACCOUNT", "BCORR_N", "ACC_SORT", "ACC_TYPE" })
                accounts.Columns.Add(column);
            accounts.Rows.Add("1", "40201", "Бюджет", "1", "1");
            var levels = new DataTable();
            levels.Columns.Add("LEVELS");
            levels.Rows.Add("1");
            var days = new DataTable();
            foreach (var column in new[] { "NUM_DAY", "LEVELS", "CHECKED" })
                days.Columns.Add(column, column == "NUM_DAY" ? typeof(int) : typeof(string));
            days.Rows.Add(3, "1", "1");
            // Day 3 is closed at level 1 for the one account. AllowOpen lets «Открыть месяц» work.
            view.OutcomeInfo = new BaseViewableOutcomeInfo { Outcome = new LockedDayOutcome { Year = 2025, Month = 3, Date = new System.DateTime(2025, 3, 1), Levels = levels, LockedDayAccounts = accounts, CurrentLockedDays = days, AllowOpen = true } };
            DataTable askedLevels = null;
            string asked = null;
            // DictionaryCall carries the levels table the view asks about, and ToolClick carries
            // the plugin name.
            view.DictionaryCall += (sender, e) => askedLevels = e.Levels;
            view.ToolClick += (sender, e) => asked = e.PluginName;
            view.Draw(null);
            // SetLockedDays fills the view from CurrentLockedDays, so day 3 has a state to change.
            view.SetLockedDays();
            // Reads the named private ToolbarsManager and fires ToolClick through its private
            // FireEvent, as a user's click would.
            void Click(string manager, string tool)
            {
                var utm = (ToolbarsManager)typeof(LockedDayView).GetField(manager, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                typeof(ToolbarsManager).GetMethod("FireEvent", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(utm, new object[] { ToolbarEventIds.ToolClick, new ToolClickEventArgs(utm.Tools[tool]) });
            }

            LockedDaySaveChangesEventArgs saved = null;
            view.SaveChanges += (sender, e) => saved = e;
            ChooseBox.InitChooseBox(new AnsweringChooseBox());
            try
            {
                // The month is opened before «Сохранить» so the save has a change to hand on. The
                // single change's fourth item is the "open" checked below.
                Click("utmBudgetAccount", "btnOpenMonth");
                Click("utmBudgetAccount", "btnSave");
                Click("utmBudgetAccount", "btnCloseMonth");
                Click("utmLockedDay", "btnSettings");
            }
            finally
            {
                // The box is reset to null so later tests do not get automatic answers.
                ChooseBox.InitChooseBox(null);
            }

            Assert.Equal("open", Assert.Single(saved.Changes)[3]);
            // Closing the month hands on the outcome's own levels table, not a copy.
            Assert.Same(levels, askedLevels);
            Assert.Equal("Budget.Settings.List", asked);
        }

        // Closing days for single users: the user lists follow the day's opened users (064's grid emptied itself when its
        // data view's filter changed, and read nothing back), and «Открыть на пользователя», once confirmed, hands on the
        // marked users of the closed list.
        [Fact]
        public void LockedDayForUserListsTheUsersAndOpensTheMarkedOnes()
        {
            Application.Init();
            ViewProvider.RegisterViews(typeof(LockedDayForUserView).Assembly);
            var view = (LockedDayForUserView)ViewProvider.ResolveView<ILockedDayForUserView>();
            // Three users all start unmarked. CHECKED is an int column because the grid reads the
            // marks from it.
            var users = new DataTable();
            foreach (var column in new[] { "UID", "NAME", "NOTE_ID" })
                users.Columns.Add(column);
            users.Columns.Add("CHECKED", typeof(int));
            users.Rows.Add("5", "ivanov", "", 0);
            users.Rows.Add("6", "petrov", "", 0);
            users.Rows.Add("7", "sidorov", "", 0);
            var accounts = new DataTable();
            foreach (var column in new[] { "ACCOUNT", "CACCOUNT", "ACC_SORT", "ACC_TYPE" })
                accounts.Columns.Add(column);
            accounts.Rows.Add("1", "40201", "1", "1");
            var days = new DataTable();
            days.Columns.Add("NUM_DAY", typeof(int));
            days.Columns.Add("CHECKED", typeof(string));
            days.Rows.Add(1, "1");
            // Only user 5 is open on the day, so 5 should land in the opened list and 6 and 7 in
            // the closed list.
            var opened = new DataTable();
            opened.Columns.Add("USERS");
            opened.Rows.Add("5");
            view.OutcomeInfo = new BaseViewableOutcomeInfo { Outcome = new LockedDayOutcome { Year = 2025, Month = 3, DbUSers = users, LockedDayAccounts = accounts, CurrentLockedDays = days, CurrentOpenedUsers = opened, AllowOpen = true } };
            LockedDayForUserSaveChangesEventArgs saved = null;
            view.SaveChanges += (sender, e) => saved = e;
            view.Draw(null);
            typeof(LockedDayForUserView).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { System.EventArgs.Empty });
            // SetLockedDaysForUser splits the users between the two grids by the opened users.
            view.SetLockedDaysForUser();
            KSGrid2 Grid(string name) => (KSGrid2)typeof(LockedDayForUserView).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            var locked = Grid("lockedUsersGrid");
            // Marking sidorov in the source table is what the locked grid reads back when the
            // button is pressed.
            users.Rows[2]["CHECKED"] = 1;
            ChooseBox.InitChooseBox(new AnsweringChooseBox());
            try
            {
                // Pressing LOCKED_USERS_BTNOPEN asks for confirmation, which the box answers, and
                // then hands on only the marked users of the closed list.
                typeof(ToolbarsManager).GetMethod("FireEvent", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(locked.ToolbarsManager, new object[] { ToolbarEventIds.ToolClick, new ToolClickEventArgs(locked.ToolbarsManager.Tools["LOCKED_USERS_BTNOPEN"]) });
            }
            finally
            {
                ChooseBox.InitChooseBox(null);
            }

            Assert.Equal(new[] { "6", "7" }, locked.MonoGrid.Rows.Cast<MonoGridRow>().Select(row => row.Cells["UID"].Text).ToArray());
            Assert.Equal("5", Assert.Single(Grid("openedUsersGrid").MonoGrid.Rows.Cast<MonoGridRow>()).Cells["UID"].Text);
            Assert.Equal("open", saved.Mode);
            Assert.Equal(new[] { "7" }, saved.UIDs.ToArray());
        }
    }

    // The client's start: the update mode «в фоне» looks in the update source once the user has signed in (065's handler for
    // it was joined to nothing: 087 SmartApplication now tells of the sign-in).
    [Collection("start")]
    public class BackgroundUpdateStartTests
    {
        /// <summary>
        /// The shared add-in registry fixture is injected by xUnit. Its path is handed to the
        /// application so the start can find add-ins.
        /// </summary>
        private readonly AddinRegistryFixture m_registry;

        public BackgroundUpdateStartTests(AddinRegistryFixture registry)
        {
            m_registry = registry;
        }

        /// <summary>
        /// An application whose configuration and registry paths the test sets. Its sign-in
        /// succeeds at once after draining pending events, and it builds no main window.
        /// </summary>
        private class SignedInApplication : MonoApplication<SystemSettings, PlatformConfigSection>
        {
            public string ConfigPath;
            public string RegistryPath;
            public UpdateCompletedEventArgs Ended;

            protected override string ConfigurationFile { get { return ConfigPath; } }

            protected override string AddinRegistryPath { get { return RegistryPath; } }

            protected override void Authenticate()
            {
                while (Gtk.Application.EventsPending()) // as the login window's loop does
                    Gtk.Application.RunIteration();
                ApplicationState.IsAuthenticated = true;
            }

            public override void BuildGUI() { }

            /// <summary>
            /// Runs the Gtk loop until the update reports its end or 30 seconds pass, quitting
            /// either way. If time runs out, Ended stays null and the test fails where it reads it.
            /// </summary>
            protected override void RunMainForm()
            {
                AppUpdate.UpdateEnd += (sender, e) => { Ended = e; Gtk.Application.Quit(); };
                GLib.Timeout.Add(30000, () => { Gtk.Application.Quit(); return false; });
                Gtk.Application.Run();
            }
        }

        [Fact]
        public void BackgroundUpdateLooksForAVersionAfterSignIn()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            var saved = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var savedBefore = SystemSettings.ConfigurationFile;
            // The settings file is a serialized list of name and value pairs: UpdateMode
            // Background, UpdateDataSource 2 and the empty temporary folder as catalog.
            File.WriteAllText(saved, "<ArrayOfString><string>UpdateMode</string><string>Background</string><string>UpdateDataSource</string><string>2</string>"
                + "<string>UpdateFileServerCatalog</string><string>" + folder + "</string></ArrayOfString>");
            // ConfigurationFile is static, so its earlier value is kept and put back in finally.
            SystemSettings.ConfigurationFile = saved;
            var application = SmartApplication.Create<SignedInApplication>();
            application.ConfigPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            application.RegistryPath = m_registry.Path;
            try
            {
                // Init reads the settings, so the update mode is taken before Run starts the
                // sign-in.
                Assert.True(application.Init());
                var mode = application.AppUpdate.Mode;

                // Run signs in and then runs the main loop, during which the background update
                // looks in the folder.
                application.Run();

                Assert.Equal(UpdateMode2.UpdateBackground, mode);
                // The folder is empty, so the update ends with UpdatesNotFound.
                Assert.Equal(UpdateResultCode.UpdatesNotFound, application.Ended.Result.Code);
            }
            finally
            {
                SystemSettings.ConfigurationFile = savedBefore;
                File.Delete(saved);
                File.Delete(application.ConfigPath);
                Directory.Delete(folder, true);
            }
        }
    }
}
