/*
 * Drives the SqlAdministrator main window headlessly by clicking its menu commands and checking
 * what they show. The test class itself is the IChooseBox, so every message box lands in _shown as
 * "caption: text" and gets answer 1. ClosingDialogs runs a timer that records the type name of
 * each modal dialog in _dialogs and closes it. The constructor builds and starts the main form for
 * analysis services, then switches the settings to SQL Server on an unreachable address. Dispose
 * undoes the global settings, disposes every open form and deletes the log directory.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Logging;
using Allabex.Core.Utils;
using Allabex.Core.WinViews;
using Allabex.SqlAdministrator.Configuration;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.DomainControllers.UI;
using Allabex.SqlAdministrator.Views.SettingsViews;
using Allabex.SqlAdministrator.WinViews;
using Allabex.SqlAdministrator.WinViews.Forms;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace Allabex.SqlAdministrator.Tests
{
    // The commands of the main window's menus, clicked as the user clicks them. There is no SQL Server here
    // (127.0.0.1,1 refuses): a command opens its dialog (closed at once), or reaches the server, whose
    // SqlClient error it shows, or says that the complex's own procedures are not in this code.
    public class NodeCommandTests : IChooseBox, IDisposable
    {
        /// <summary>
        /// Used as an expected message, this marker stands for the first line of the SqlClient
        /// error that ServerError obtains from the same connection string.
        /// </summary>
        const string Server = "SERVER";
        /// <summary>
        /// The one-second timeout keeps each failed connection attempt short across the many
        /// commands.
        /// </summary>
        const string ConnectionString = "server = 127.0.0.1,1; uid = sa; pwd = x; Connection Timeout = 1;";
        /// <summary>
        /// Each test instance gets its own log directory; the service-menu test expects its path in
        /// the log error.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "sqladmin-cmd-" + Guid.NewGuid().ToString("N"));
        readonly List<string> _shown = new List<string>();
        readonly List<string> _dialogs = new List<string>();
        readonly MDIParentFormSqlAdmin _form;

        /// <summary>
        /// Forwards to the overload below, so every choose-box call is recorded the same way and
        /// answered 1.
        /// </summary>
        public int Show(string text, string caption, ChooseIcons icon, string defaultButton, params string[] arrayButtons) { return Show(text, caption, icon, "", 1); }
        /// <summary>
        /// Records caption and text in the form the tests match messages against.
        /// </summary>
        public int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton) { _shown.Add(caption + ": " + text); return 1; }

        public NodeCommandTests()
        {
            Loggers.LogDirectory = _dir;
            SystemSettings.Config = new SQLAdminConfigurationSection();
            // Started for analysis services, whose navigator needs no server; the commands then work on SQL Server.
            SQLAdminSettings.Instance.ServerType = ServerType.SSAS;
            SQLAdminSettings.Instance.SSAServerName = "olap";
            SQLAdminSettings.BuildConnectionString();
            // With AutoInstall off, creating controls does not install a
            // WindowsFormsSynchronizationContext, so background completions are not posted to a
            // message loop.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(null);
            SmartApplicationContext.Create<WinSmartApplicationContext>();
            _form = new MDIParentFormSqlAdmin();
            // The form is set as the main form before it is shown and before the start-up module
            // runs.
            Allabex.Core.WinViews.WinViews.MainForm = _form;
            _form.Show();
            new SqlAdministratorStartUpModule().StartUpMethod();
            // The switch to SQL Server happens only after start-up, so the navigator has already
            // been built for analysis services.
            SQLAdminSettings.Instance.ServerType = ServerType.SQLServer;
            SQLAdminSettings.ConnectionString = ConnectionString;
            // From here on, every message box goes to this test instance.
            ChooseBox.InitChooseBox(this);
        }

        public void Dispose()
        {
            // The global choose box, synchronization context and AutoInstall flag are restored for
            // the next test.
            ChooseBox.InitChooseBox(null);
            SynchronizationContext.SetSynchronizationContext(null);
            WindowsFormsSynchronizationContext.AutoInstall = true;
            // OpenForms is copied first because disposing a form changes the collection while it
            // is being walked.
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }

        void Click(string caption)
        {
            // The background operations run at once on this thread (xunit gives the test body a context of its own).
            SynchronizationContext.SetSynchronizationContext(null);
            // Pending window messages are handled before the menu is searched, so the menu
            // reflects the active node.
            Application.DoEvents();
            // Only the main menu's second-level items are searched. Single throws if no command
            // has the caption, or if more than one does.
            var item = _form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(i => i.DropDownItems.OfType<ToolStripMenuItem>()).Single(i => i.Text == caption);
            ClosingDialogs(item.PerformClick);
        }

        void ClosingDialogs(Action action)
        {
            // A modal dialog the command opens is noted and closed.
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    // The modal forms are copied first because closing one changes OpenForms.
                    foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        _dialogs.Add(dialog.GetType().Name);
                        dialog.Close();
                    }
                };
                timer.Start();
                action();
            }
        }

        static string ServerError()
        {
            // Opens the same connection directly to get the server error text, keeping only its
            // first line. It returns null if the connection succeeds.
            try { new SqlConnection(ConnectionString).Open(); }
            catch (SqlException ex) { return ex.Message.Split('\n')[0]; }
            return null;
        }

        [Theory]
        [InlineData("Ssas", "Свойства", null, "AMO")]
        [InlineData("Ssas", "Восстановить базу данных", "FormSSASRestoreDB", null)]
        [InlineData("SsasDatabase", "Резервная копия", "FormSSASBackupDB", null)]
        [InlineData("Ssas", "Сетевая утилита сервера", null, "Ошибка запуска svrnetcn.exe: Cannot find")]
        [InlineData("Instance", "Свойства сервера", null, Server)]
        [InlineData("SqlBasesFolder", "Создать базу данных", "FormCreateBase", null)]
        [InlineData("SqlBasesFolder", "Подключить базу данных", "FormAttachBase", Server)]
        [InlineData("SqlBasesFolder", "Восстановить базу данных", "FormRestoreDataBase", null)]
        [InlineData("Database", "Резервная копия", "FormBackUpDataBase", Server)]
        [InlineData("Database", "История резервных копий", "FormHistoryBackUpDataBase", "Ошибка ополучения данных о бэкапах")]
        [InlineData("Database", "Копия для тестирования", null, "База данных 'base1' не существует!")]
        [InlineData("Database", "Переименовать", "FormRenameDataBase", null)]
        [InlineData("Database", "Отключить", null, Server)]
        [InlineData("Database", "Удалить", null, Server)]
        [InlineData("Database", "Проверить базу данных", "FormCheckDataBase", null)]
        [InlineData("Database", "Проверить таблицы", null, "Ошибка получения данных.")]
        [InlineData("Database", "Ремонт базы данных", "FormRepairDataBase", null)]
        [InlineData("Database", "Ремонт таблиц", null, Server)]
        [InlineData("Database", "Переиндексация", null, Server)]
        [InlineData("Database", "Дефрагментация индексов", null, Server)]
        [InlineData("Database", "Сжать базу данных", null, "Ошибка усечения базы данных 'base1'.")]
        [InlineData("Database", "Подключения", "FormConnectionPool", "'GetConnections'")]
        [InlineData("Database", "Кэши пользователей", "FormUserCaches", "Ошибка получения данных кэшей пользователей.")]
        [InlineData("Database", "Восстановить пользователей", "FormRestoreUsers", null)]
        [InlineData("Database", "Экспорт базовых профилей", null, "'ProfileGetBase'")]
        [InlineData("Database", "Удалить все профили", null, "'ProfileDeleteAll'")]
        [InlineData("AuditFolder", "Включить аудит", null, "'SetAuditState'")]
        public void Node_command_opens_its_dialog_or_reaches_the_server(string nodeType, string command, string dialog, string message)
        {
            // The analysis server is the navigator's root; the other nodes are put below it as the server would list them
            // (a database as the view's Database kind, whose selection reads no properties from the server).
            var node = _form.Navigator.Nodes[0];
            // Analysis-services commands act on the root node itself; every other kind gets a
            // child node named base1.
            if (nodeType != "Ssas")
            {
                node = node.Nodes.Add("base1", "base1");
                // The node type text from the test data is parsed into the enum value the menu is
                // built for.
                node.Tag = new NavigatorLeaf("base1", "base1", (SqlAdminNodeType)Enum.Parse(typeof(SqlAdminNodeType), nodeType), false);
            }
            // Making the node active decides which commands the menu offers.
            _form.Navigator.ActiveNode = node;

            Click(command);

            // A null dialog or a null message skips that check; some cases check both.
            if (dialog != null)
                Assert.Contains(dialog, _dialogs);
            if (message != null)
                Assert.Contains(_shown, m => m.Contains(message == Server ? ServerError() : message));
        }

        [Fact]
        public void A_job_of_the_jobs_list_opens_from_its_row_and_from_the_main_menu()
        {
            // The list of "Задания" as the properties window shows it, under a node of the list's item kind (the
            // node's commands without asking the server for the list).
            var node = _form.Navigator.Nodes[0].Nodes.Add("jobs", "jobs");
            // The node's type is the list's item kind, so its commands apply to a job row.
            node.Tag = new NavigatorLeaf("jobs", "jobs", SqlAdminNodeType.GIT_JOBS, false);
            _form.Navigator.ActiveNode = node;
            var jobs = new System.Data.DataTable();
            jobs.Columns.Add("job_id");
            jobs.Rows.Add(Guid.NewGuid().ToString());
            PropertiesView.PropertiesForm.ShowProperties(new SqlTasksDataView(jobs), "", null);
            // The properties form must hold exactly one grid, the jobs grid.
            var grid = All(PropertiesView.PropertiesForm).OfType<Infragistics.Win.UltraWinGrid.UltraGrid>().Single();
            grid.ActiveRow = grid.Rows[0];

            // A double click on the row runs the row menu's default command, the job's editor; so does the main menu.
            ClosingDialogs(() => typeof(DataGridView).GetMethod("OnCellDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(0, 0) }));
            Click("Изменить задание");

            // Two editors of the same type open: one from the double click, then one from the main
            // menu.
            Assert.Equal(new[] { "FormAddEditJob", "FormAddEditJob" }, _dialogs);
            Assert.Empty(_shown);
            var servers = new SqlMessagingServersDataView(new System.Data.DataTable());
            // The item type of the messaging-servers view gives a menu whose default command is
            // ConfigureMessagingServer.
            Assert.Contains(SqlAdminMainMenuModel.GetTypeItems(servers.ResolveItemType(null), "").Items.Cast<Allabex.Core.DomainObjects.Nodes.MenuLeaf>(), i => i.DefaultItem && i.Name == "ConfigureMessagingServer");
        }

        [Fact]
        public void Nodes_below_a_database_work_in_that_database()
        {
            // The tree as the navigator lists a server's databases: each with its folders, objects, users and groups.
            var view = new SqlAdminNavigatorView(_form.Navigator);
            var root = _form.Navigator.Nodes[0];
            var database = Add(root, "base1", SqlAdminNodeType.DataBase);
            // The table sits three levels below the database: objects container, then the tables
            // category, then dbo.t.
            var table = Add(Add(Add(database, "Объекты", SqlAdminNodeType.SqlBaseContainer), "Таблицы", SqlAdminNodeType.DbCategory), "dbo.t", SqlAdminNodeType.DbTable);
            var users = Add(database, "Пользователи", SqlAdminNodeType.Users);
            var groups = Add(database, "Группы", SqlAdminNodeType.Logins);

            // GetNodeDB gives base1 for the database and for every node below it, and an empty
            // string for the server root.
            Assert.Equal(new[] { "base1", "base1", "base1", "base1", "" }, new[] { database, table, users, groups, root }.Select(view.GetNodeDB).ToArray());
        }

        static UltraTreeNode Add(UltraTreeNode parent, string name, SqlAdminNodeType type)
        {
            var node = parent.Nodes.Add(name, name);
            node.Tag = new NavigatorLeaf(name, name, type, false);
            return node;
        }

        [Fact]
        public void Service_menu_opens_the_log_and_restarts_for_another_user()
        {
            // The first click comes before anything is logged, so the log file is missing. After
            // one line is written, the second click finds the file, but notepad.exe cannot be
            // started.
            Click("Журнал приложения");
            Loggers.Main.Info("запуск");
            Click("Журнал приложения");
            Assert.Equal(new[] { "Ошибка: Не удалось найти файл лога в " + _dir, "Ошибка запуска notepad.exe: Cannot find the specified file" }, _shown.ToArray());

            // Changing user starts a restart and disposes the main form.
            Click("Сменить пользователя");
            Assert.True(SmartApplicationContext.Current.IsRestarting);
            Assert.True(_form.IsDisposed);
        }

        [Fact]
        public void Sql_console_runs_the_query_on_the_server_and_shows_its_error()
        {
            // The console as the menu's "Консоль SQL" opens it on the selected database; its query runs on a worker
            // whose end is posted to this thread, as in the program.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var console = new FormSQLQuery("base1");
            console.Show();
            console.ActiveTab.SetQuery("select 1");
            console.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == "Выполнить (F5)").PerformClick();

            var messages = All(console.ActiveTab).OfType<Infragistics.Win.UltraWinEditors.UltraTextEditor>();
            // Waits at most five seconds for the error to reach a message box of the console.
            var until = DateTime.Now.AddSeconds(5);
            while (DateTime.Now < until && !messages.Any(c => c.Text.Contains(ServerError())))
                Application.DoEvents();
            // The console's database list also fails, and that error reaches the choose box.
            Assert.Contains(_shown, m => m.StartsWith("Получение списка баз данных: " + ServerError()));
            Assert.Contains(messages, c => c.Text.StartsWith("Query executing error.") && c.Text.Contains(ServerError()));
        }

        [Fact]
        public void Ctrl_A_in_the_sql_console_selects_the_query_and_keeps_it()
        {
            var console = new FormSQLQuery("base1");
            console.Show();
            console.ActiveTab.SetQuery("select 1");
            var editor = All(console.ActiveTab).OfType<ICSharpCode.TextEditor.TextArea>().Single();
            // The caret is put at the start with nothing selected, so any selection afterwards
            // comes from the key press.
            editor.Select(0, 0);

            // The protected OnKeyDown is called through reflection with Ctrl+A, as if the key had
            // been pressed in the editor.
            typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(editor, new object[] { new KeyEventArgs(Keys.Control | Keys.A) });

            // The text stays unchanged and all of it is selected.
            Assert.Equal("select 1", editor.Text);
            Assert.Equal("select 1", editor.SelectedText);
        }

        [Fact]
        public void Users_file_with_ten_fields_and_a_login_twice_is_read_whole()
        {
            // The import reads the file before its dialog opens: two lines of ten fields (no note) with one login.
            Directory.CreateDirectory(_dir);
            var file = Path.Combine(_dir, "users.txt");
            // Two lines share the login user1, and each has ten pipe-separated fields with the
            // phone last. There is no note field.
            File.WriteAllLines(file, new[] { "user1|p1|1|0|0|g1|123|Ivanov|engineer|1-11", "user1|p2|1|0|0|g2|456|Petrov|technician|2-22" });

            // The private static ImportFile is called through reflection on the file, without
            // opening the dialog.
            var users = (System.Data.DataSet)typeof(ImportUsersView).GetMethod("ImportFile", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, new object[] { file });

            Assert.Empty(_shown);
            // The second line's phone "2-22" is read, and its missing note comes back empty.
            Assert.Equal(new[] { "2-22", "" }, new[] { users.Tables[0].Rows[1]["phone"], users.Tables[0].Rows[1]["note"] }.Select(v => v.ToString()).ToArray());
        }

        /// <summary>
        /// Walks the control tree depth-first, yielding each child before that child's own
        /// descendants.
        /// </summary>
        static IEnumerable<Control> All(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (var inner in All(child))
                    yield return inner;
            }
        }
    }
}
