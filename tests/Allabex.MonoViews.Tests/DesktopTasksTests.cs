/*
 * Covers desktop tasks through their registered commands: the settings dialog, the grid document
 * tasks, the SQL trace window, the navigator's folder plugin and the previous-year import gate.
 * Modal windows are answered from GLib timers scheduled before the command that opens them,
 * because the command does not return until the window closes. Private fields and methods are
 * reached by reflection through the Field helper. The database tests make a uniquely named
 * PostgreSQL database, load the 087_AllabexCore scripts into it and drop it in a finally block,
 * using the PGHOST, PGUSER and PGPASSWORD variables when they are set.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.PropertyGrid;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.DebugTools;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.Tasks;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Multithreading;
using Allabex.Core.Tasks;
using Allabex.Core.Tree;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.DbClient;
using Npgsql;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;

namespace Allabex.MonoViews.Tests
{
    // Desktop jobs no other test runs: the main menu's "Файл - Настройки", 062's grid document tasks and its
    // previous-year import's gate, and a navigator node that makes a top folder.
    [Collection("start")]
    public class DesktopTasksTests
    {
        /// <summary>
        /// A bare application context, used by GridsForm only when no context is set yet.
        /// </summary>
        private class TestContext : ApplicationContext
        {
        }

        // The main window's application; closing its main window asks nothing.
        private class WindowApplication : Allabex.Budget.Mono2.Addin.TestViewApplication
        {
            protected override void OnMainFormClosing(object sender, Allabex.Core.Views.UI.MainForm.ClosingEventArgs e) { }
        }

        /// <summary>
        /// Depth-first search: a widget whose "MonoControl" data entry is a T is returned,
        /// otherwise its container children are searched in order and the first match wins; a
        /// non-container without a match gives null.
        /// </summary>
        private static T Find<T>(Gtk.Widget widget) where T : class
        {
            return widget.Data["MonoControl"] as T ?? (widget as Gtk.Container)?.Children.Select(Find<T>).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// The field must be declared on the owner's own runtime type, because GetField with these
        /// flags does not return private fields of base classes.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
        }

        // "Настройки" (Core.Options) shows the settings on a copy in a modal dialog: OK puts the edited values
        // into the settings and saves them to the settings file; "Отмена" leaves them as they were.
        [Fact]
        public void OptionsDialogSavesOnOkAndKeepsOnCancel()
        {
            Application.Init();
            var mainForm = new MainForm();
            SmartApplication.Create<WindowApplication>().InitMainForm(mainForm);
            TaskProvider.RegisterTasks(typeof(MainMenuTasks).Assembly);
            // A random temp path that does not exist yet, so File.Exists after cancel shows
            // whether anything was saved.
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var savedFile = SystemSettings.ConfigurationFile;
            // Saving goes to the temp file while the test runs; the original path is put back in
            // the finally block.
            SystemSettings.ConfigurationFile = file;
            var config = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
            // The settings object is static and shared, so the key is removed again in the finally
            // block.
            config.Settings["ServiceSchemaURL"] = "http://old";
            try
            {
                Exception error = null;
                // Schedules a one-shot timer that finds the visible "Параметры" window, checks
                // that the copy it shows still holds the old value, sets the new value on that
                // copy and clicks the named button. A failure is stored and the window destroyed,
                // so the modal command returns and the stored error is asserted on the test's own
                // path.
                void Answer(string value, string button)
                {
                    GLib.Timeout.Add(300, () =>
                    {
                        var window = Gtk.Window.ListToplevels().Single(w => w.Visible && w.Title == "Параметры");
                        try
                        {
                            var form = Find<FormConfigurationEdit>(window);
                            var shown = (PlatformConfigSection)Field<MonoPropertyGrid>(form, "propertyGrid").SelectedObject;
                            Assert.Equal("http://old", shown.Settings["ServiceSchemaURL"]);
                            shown.Settings["ServiceSchemaURL"] = value;
                            Field<MonoButton>(form, button).PerformClick();
                        }
                        catch (Exception e)
                        {
                            error = e;
                            window.Destroy();
                        }
                        return false;
                    });
                }

                Answer("http://cancelled", "btnCancel");
                TaskProvider.Execute(Commands.Options);
                Assert.Null(error);
                Assert.Equal("http://old", config.Settings["ServiceSchemaURL"]);
                Assert.False(File.Exists(file));

                // OK then both changes the shared setting and writes the new value into the file.
                Answer("http://new", "btnOK");
                TaskProvider.Execute(Commands.Options);
                Assert.Null(error);
                Assert.Equal("http://new", config.Settings["ServiceSchemaURL"]);
                Assert.Contains("http://new", File.ReadAllText(file));
            }
            finally
            {
                SystemSettings.ConfigurationFile = savedFile;
                config.Settings.Remove("ServiceSchemaURL");
                File.Delete(file);
                mainForm.Close();
            }
        }

        // A form with a source grid (its checked rows marked in CHECKED, keyed by LINK) and a target grid.
        private static DocumentEditOutcomeInfo GridsForm()
        {
            // An existing context is kept, so a context set by another test is not replaced.
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var src = data.Tables.Add("SRC");
            src.Columns.Add("LINK", typeof(int));
            src.Columns.Add("NAME", typeof(string));
            src.Columns.Add("CHECKED", typeof(int));
            src.Columns.Add("summa", typeof(decimal));
            src.Columns.Add("sum_y01", typeof(decimal));
            // Only LINK 1 is unchecked (CHECKED 0); rows 2 and 3 are checked and are the ones a
            // move takes.
            src.Rows.Add(1, "Первая", 0, 100m, 20m);
            src.Rows.Add(2, "Вторая", 1, 5m, null);
            src.Rows.Add(3, "Третья", 1, 7m, null);
            var dst = data.Tables.Add("DST");
            dst.Columns.Add("LINK", typeof(int));
            dst.Columns.Add("NAME", typeof(string));
            // The target already holds a row with LINK 3, the same key as a checked source row.
            dst.Rows.Add(3, "Прежняя");
            // Alias order 1 is SRC and order 2 is DST; the move below names its source as "1", and
            // the result shows the SRC rows moving.
            var aliases = new ObjectAliases();
            aliases.Aliases.Add(new ObjectAliases.Alias { Order = 1, Name = "SRC" });
            aliases.Aliases.Add(new ObjectAliases.Alias { Order = 2, Name = "DST" });
            var schemas = new ControlSchemasDictionary
            {
                { "g1", new ControlSchema2 { ObjectCode = "g1", Type = ControlType.Grid, TableName = "SRC", TableOrder = 1, ColumnName = "", KeyColumnName = "" } },
                { "g2", new ControlSchema2 { ObjectCode = "g2", Type = ControlType.Grid, TableName = "DST", TableOrder = 2, ColumnName = "", KeyColumnName = "" } },
            };
            var outcomeInfo = new DocumentEditOutcomeInfo
            {
                Outcome = new DocumentEditOutcome { Data = data },
                DocumentSchema = new DocumentSchemaOutcome2 { ControlSchemas = schemas },
                DocumentSettings = new DocumentSettingsOutcome { ObjectAliases = aliases, CloseCode = "LINK" },
            };
            // Drawing the view builds its controls, which GetControlByCode needs afterwards.
            var view = new DocumentEditView { OutcomeInfo = outcomeInfo };
            outcomeInfo.View = view;
            view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
            return outcomeInfo;
        }

        // MoveGridRecords moves the checked rows of the source grid (named by alias) into the target grid;
        // MGActiveRowChanged makes the slave grid's active row the one with the master's active key;
        // StatusBarSumCalculation shows the sum of the first grid's rows left.
        [Fact]
        public void GridTasksMoveCheckedRowsAndFollowTheMasterRow()
        {
            Application.Init();
            TaskProvider.RegisterTasks(typeof(Allabex.Budget.MonoViews.Tasks.DocumentTasks).Assembly);
            var outcomeInfo = GridsForm();
            var view = (DocumentEditView)outcomeInfo.View;
            var g1 = ((KSGrid2)view.GetControlByCode("g1")).MonoGrid;
            var g2 = ((KSGrid2)view.GetControlByCode("g2")).MonoGrid;

            // Row index 2 of g1 is LINK 3; the only g2 row with LINK 3 is at index 0, which the
            // next assert expects.
            g1.ActiveRow = g1.Rows[2];
            TaskProvider.Execute("MGActiveRowChanged", outcomeInfo, "g1", "g2", "LINK");
            Assert.Equal(0, g2.ActiveRow.Index);

            var macro = new MacroSequence((FunctionsFunction)null) { DocumentOutcomeInfo = outcomeInfo };
            macro.Arguments["X_GRID_SRC"] = "1";
            macro.Arguments["X_GRIDDEST"] = "g2";
            // After the move SRC keeps only LINK 1, while DST gains "Вторая" and "Третья" after
            // "Прежняя", so LINK 3 appears twice there, and g2's active row is the last one added,
            // index 2.
            TaskProvider.Execute("Budget.Document.MoveGridRecords", macro, outcomeInfo, null, null);

            var data = outcomeInfo.Outcome.Data;
            Assert.Equal(new object[] { 1 }, data.Tables["SRC"].Rows.Cast<DataRow>().Select(r => r["LINK"]).ToArray());
            Assert.Equal(new object[] { "Прежняя", "Вторая", "Третья" }, data.Tables["DST"].Rows.Cast<DataRow>().Select(r => r["NAME"]).ToArray());
            Assert.Equal(2, g2.ActiveRow.Index);

            TaskProvider.Execute("StatusBarSumCalculation", outcomeInfo, null);
            // The only SRC row left has summa 100 and sum_y01 20, and the expected text is 120,
            // their total, formatted with the current culture.
            Assert.Equal("Сумма: " + 120.0.ToString("##,###,##0.00"), view.GetStatusPanel("Sum").Text);
        }

        private static readonly string Host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";
        private static readonly string User = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres";
        private static readonly string Password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres";

        private static object Run(string db, string sql)
        {
            // Pooling is off so no pooled connection stays open on the test database after each
            // call.
            var builder = new NpgsqlConnectionStringBuilder { Host = Host, Database = db, Username = User, Password = Password, Pooling = false };
            using (var connection = new NpgsqlConnection(builder.ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        // Opening a navigator node that names CreateFolder (087 sql/navigator_folders.sql) makes a folder at
        // the top of the navigator for its maker and shows it.
        [Fact]
        public void NavigatorNodeCreateFolderMakesATopFolder()
        {
            // Eight hex digits of a new GUID keep the database name unique between runs.
            var db = "nav_tasks_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Run("postgres", "create database " + db);
            var view = new NavigatorView();
            try
            {
                // Five parent folders up from the test output folder is the level that holds the
                // 087_AllabexCore folder with its SQL scripts.
                var sql = Path.Combine(new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Parent.Parent.Parent.Parent.FullName, "087_AllabexCore", "sql");
                // Both scripts run as one command, the folders script after the base navigator
                // script.
                Run(db, File.ReadAllText(Path.Combine(sql, "navigator.sql")) + File.ReadAllText(Path.Combine(sql, "navigator_folders.sql")));
                Application.Init();
                TaskProvider.RegisterTasks(typeof(NavigatorTasks).Assembly);
                var dataSource = new DataSource(new ConnectionSettings { DataSourceType = DataSourceTypes.Postgre, Server = Host, DataBase = db, UserName = User, Password = Password });
                var outcome = new NavigationTreeOutcome();
                // The one navigator node names the CreateFolder plugin; its NodeId "1" is how the
                // tree node is looked up below.
                outcome.Tree.AddChild(new NavigatorNode { Link = "1", NodeId = "1", Code = "NEW", Name = "Создать каталог", PluginName = "Allabex.Core.Plugins.NavigatorPlugins.CreateFolder" });
                var presenter = NavigatorPresenter.GetInstance();
                presenter.Open(view, dataSource, outcome, new ViewContext());
                var tree = Field<MonoTree>(view, "MainTree");

                // Calls the view's private OpenNode on that tree node, as opening it in the
                // navigator would.
                view.GetType().GetMethod("OpenNode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(view, new object[] { tree.GetNode("1") });

                // The new folder must be a top node (self_link is null) and have an access row
                // joined by its link.
                Assert.Equal("Новый каталог", Run(db, "select n.name from dbo.navigator_nodes n join dbo.navigator_access a on a.link = n.link where n.self_link is null"));
                Assert.Equal(new[] { "Создать каталог", "Новый каталог" }, presenter.Tree.DirectChildren.Nodes.Select(n => n.Data.Name).ToArray());
                // The view's tree shows the new folder next to the plugin node.
                Assert.Equal(2, tree.Nodes.Count);
            }
            finally
            {
                view.Dispose();
                // Pools are cleared so connections opened through the data source do not keep the
                // database in use before the drop.
                NpgsqlConnection.ClearAllPools();
                Run("postgres", "drop database if exists " + db + " with (force)");
            }
        }

        // The application's frame kinds, as SmartApplication.Init registers them.
        private class FrameTypesApplication : WindowApplication
        {
            /// <summary>
            /// Exposes the protected frame registration so the Form frame kind exists without
            /// creating a full application.
            /// </summary>
            public void Register() => RegisterFrameTypes();
        }

        // The SQL trace (its task Core.SqlTrace opens 065 SqlTracerView in a Form frame, a window of its own; after
        // its Start button) shows the text of a query an adapter runs (087 sql/main_menu.sql).
        [Fact]
        public void SqlTraceShowsTheQueryAnAdapterRuns()
        {
            var db = "trace_tasks_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Run("postgres", "create database " + db);
            Application.Init();
            Application.InitSynchronizationContext();
            var savedContext = SynchronizationContexts.MainThreadSynchronizationContext;
            // The main-thread context is pointed at the one InitSynchronizationContext installed;
            // the previous value is restored in the finally block.
            SynchronizationContexts.MainThreadSynchronizationContext = System.Threading.SynchronizationContext.Current;
            new FrameTypesApplication().Register();
            TaskProvider.RegisterTasks(typeof(MainMenuTasks).Assembly);
            TaskProvider.Execute("Core.SqlTrace");
            // The task leaves its view in the static Instance property; the last assert expects
            // that to be cleared once the frame closes.
            var view = SqlTracerView.Instance;
            var frame = (Allabex.Core.MonoViews.Abstract.Frames.FormFrame)((FrameContext)view.ViewContext).Frame;
            // Raises the toolbar's ToolClick event through its private FireEvent, as a click on
            // the named tool would.
            void Click(string tool) => typeof(ToolbarsManager).GetMethod("FireEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(view.ToolbarsManager, new object[] { ToolbarEventIds.ToolClick, new ToolClickEventArgs(view.ToolbarsManager.Tools[tool]) });
            try
            {
                Assert.True(frame.HostForm.Visible);
                // The script is loaded before Start, and the query checked later is the one the
                // adapter runs after it.
                Run(db, File.ReadAllText(Path.Combine(new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Parent.Parent.Parent.Parent.FullName, "087_AllabexCore", "sql", "main_menu.sql")));
                Click("btnStart");
                var dataSource = new DataSource(new ConnectionSettings { DataSourceType = DataSourceTypes.Postgre, Server = Host, DataBase = db, UserName = User, Password = Password });
                var load = new MainMenuAdapter(new AdapterContext(dataSource, new DbAccessProvider())).LoadOutcomeAsync(new CommandArguments(dataSource), new MainMenuIdentifier("smart"));
                // Pumps the UI loop while the load runs, so work posted back to the main thread
                // can run and the load can finish.
                while (!load.IsCompleted)
                    Application.DoEvents();
                // The trace's expression editor must contain the name of the function the adapter
                // calls.
                Assert.Contains("dbo.main_menu_get", Field<MonoTextEditor>(view, "eteExpr").Text);
            }
            finally
            {
                // Pause is clicked before the frame closes, also when an assert above failed.
                Click("btnPause");
                frame.Close();
                SynchronizationContexts.MainThreadSynchronizationContext = savedContext;
                NpgsqlConnection.ClearAllPools();
                Run("postgres", "drop database if exists " + db + " with (force)");
            }
            Assert.Null(SqlTracerView.Instance);
        }

        // Answers every message box with "Нет" (its second button) and keeps the texts shown.
        private class RecordingChooseBox : Allabex.Core.Utils.IChooseBox
        {
            /// <summary>
            /// Every text shown is kept in order, so the test can check how many boxes appeared and
            /// what they said.
            /// </summary>
            public readonly System.Collections.Generic.List<string> Texts = new System.Collections.Generic.List<string>();

            public int Show(string text, string caption, Allabex.Core.Utils.ChooseIcons icon, string defaultButton, params string[] arrayButtons)
            {
                Texts.Add(text);
                // 2 is the second button, which the test expects the warning to treat as "Нет".
                return 2;
            }

            public int Show(string text, string caption, Allabex.Core.Utils.ChooseIcons icon, string buttons, int defaultButton)
            {
                Texts.Add(text);
                return 2;
            }
        }

        // 062's import from the previous year's database (Budget.Document.ImportIL) is refused to a user who is no
        // general administrator; an administrator is warned first and answering "Нет" stops it.
        [Fact]
        public void PreviousYearImportIsForTheAdministratorAndAsksFirst()
        {
            TaskProvider.RegisterTasks(typeof(Allabex.Budget.MonoViews.Tasks.DocumentTasks).Assembly);
            var saved = ApplicationContext.Current;
            var context = new ProbeContext();
            ApplicationContext.Current = context;
            var chooser = new RecordingChooseBox();
            Allabex.Core.Utils.ChooseBox.InitChooseBox(chooser);
            try
            {
                // The first call runs with the fresh context's defaults and must show only the
                // refusal; the second runs as general administrator and must show only the
                // warning, and answering 2 there ends the import, so exactly two texts are
                // recorded.
                TaskProvider.Execute("Budget.Document.ImportIL", null, null);
                context.ConnectionSettings.UserIsGeneralAdmin = true;
                TaskProvider.Execute("Budget.Document.ImportIL", null, null);

                Assert.Equal(2, chooser.Texts.Count);
                Assert.Equal("Данный режим доступен только системному администратору!", chooser.Texts[0]);
                Assert.EndsWith("Продолжить?", chooser.Texts[1]);
            }
            finally
            {
                // The chooser and the previous context are put back so later tests see neither.
                Allabex.Core.Utils.ChooseBox.InitChooseBox(null);
                ApplicationContext.Current = saved;
            }
        }
    }
}
