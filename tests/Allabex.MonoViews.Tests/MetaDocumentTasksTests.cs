/*
 * Integration tests that create a fresh PostgreSQL database for each test, load the platform's SQL
 * scripts and the sample documents into it, and run the real main window signed in to that
 * database. Each test hands RunMainWindow a sequence of steps. A GLib timer calls the current step
 * every 200 ms until it returns true, so a step can wait for a view that opens in the background.
 * After the last step, or on a failure, the window is closed and the failure is rethrown. Lookups
 * search the main window's control tree and any open dialogs. Dispose drops the database and
 * deletes the config file and any profile files the test created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoViews;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.Personalization;
using Allabex.Core.Tasks;
using Allabex.Core.Tree;
using Allabex.DbClient;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Npgsql;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // The Meta document tasks in the main window, over the sample objects of 117 sql/documents.sql: a
    // navigator node opens an object's list, a row its form, which saves through the object's procedures.
    [Collection("start")]
    public class MetaDocumentTasksTests : IDisposable
    {
        /// <summary>
        /// Each connection setting comes from the standard libpq environment variable, with a local
        /// default.
        /// </summary>
        private static readonly string Host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";
        private static readonly string User = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres";
        private static readonly string Password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres";
        /// <summary>
        /// xUnit creates one instance per test, so each test gets its own database name built from
        /// eight hex characters of a new GUID.
        /// </summary>
        private readonly string m_db = "documents_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// A random name in the temp folder, used as the application's configuration file; deleting
        /// it in Dispose does not throw if it was never written.
        /// </summary>
        private readonly string m_config = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Profile files that exist before the test, so Dispose deletes only the ones added since.
        /// </summary>
        private readonly string[] m_profiles = ListProfiles();
        private readonly AddinRegistryFixture m_registry;

        private static string[] ListProfiles()
        {
            var path = Profile<object>.ProfilePath;
            // An absent directory gives an empty array, so the Except in Dispose still works.
            return Directory.Exists(path) ? Directory.GetFiles(path) : new string[0];
        }

        private static object Run(string db, string sql)
        {
            // Pooling is off, so each call's connection really closes when the using block ends.
            var builder = new NpgsqlConnectionStringBuilder { Host = Host, Database = db, Username = User, Password = Password, Pooling = false };
            using (var connection = new NpgsqlConnection(builder.ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                // Returns the first column of the first row, for example the payee text, or a long
                // for count(*), hence 2L in the assertions.
                return command.ExecuteScalar();
            }
        }

        public MetaDocumentTasksTests(AddinRegistryFixture registry)
        {
            m_registry = registry;
            // The database is created from the server's "postgres" maintenance database.
            Run("postgres", "create database " + m_db);
            // Five Parent steps climb from the test binaries' folder to the folder that holds the
            // numbered project folders the script paths start from.
            var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Parent.Parent.Parent.Parent.FullName;
            // The scripts are joined into one command string and run in the listed order.
            Run(m_db, string.Concat(new[] { "045_AllabexWebNextCore/sql/login.sql", "087_AllabexCore/sql/main_menu.sql", "087_AllabexCore/sql/navigator.sql", "045_AllabexWebNextCore/sql/user_settings.sql",
                "087_AllabexCore/sql/objects.sql", "087_AllabexCore/sql/toolbar.sql" }.Select(f => File.ReadAllText(Path.Combine(root, f)))));
            // the user's row before the samples, which give their navigator nodes to the users
            Run(m_db, "insert into dbo.sys_users (login) values ('" + User + "');" + File.ReadAllText(Path.Combine(root, "117_AllabexMeta/sql/documents.sql")));
        }

        public void Dispose()
        {
            // Idle pooled connections opened by the application are closed first; "with (force)"
            // ends any connection still open.
            NpgsqlConnection.ClearAllPools();
            Run("postgres", "drop database if exists " + m_db + " with (force)");
            File.Delete(m_config);
            // Only profile files that appeared during the test are deleted.
            foreach (var file in ListProfiles().Except(m_profiles))
                File.Delete(file);
        }

        // A desktop application without licence or updates; its sign-in connects to the test database.
        private class SignedInApplication : MonoApplication<SystemSettings, PlatformConfigSection>
        {
            /// <summary>
            /// Set by RunSteps before Init, so the overridden properties below return them when
            /// they are read.
            /// </summary>
            public string ConfigPath;
            public string RegistryPath;
            public string Database;

            protected override string ConfigurationFile { get { return ConfigPath; } }

            protected override string AddinRegistryPath { get { return RegistryPath; } }

            /// <summary>
            /// Left empty so no update check runs.
            /// </summary>
            protected override void InitUpdate() { }

            /// <summary>
            /// Fills the connection settings with the test server and database and marks the user
            /// as signed in, with no sign-in dialog.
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

        // The messages shown to the user, answered OK.
        private class RecordingChooseBox : Allabex.Core.Utils.IChooseBox
        {
            public readonly List<string> Texts = new List<string>();

            /// <summary>
            /// Both overloads record the text and answer 1, so every question gets the same answer
            /// and no dialog waits for input.
            /// </summary>
            public int Show(string text, string caption, Allabex.Core.Utils.ChooseIcons icon, string defaultButton, params string[] arrayButtons)
            {
                Texts.Add(text);
                return 1;
            }

            public int Show(string text, string caption, Allabex.Core.Utils.ChooseIcons icon, string buttons, int defaultButton)
            {
                Texts.Add(text);
                return 1;
            }
        }

        // Runs the main window and, once its navigator shows, the steps in turn on its loop, a step tried
        // again until it gives true (the views open in the background).
        private void RunMainWindow(params Func<bool>[] steps)
        {
            var messages = new RecordingChooseBox();
            // Installed for the run and reset to null afterwards, so the recorder does not outlive
            // this test.
            Allabex.Core.Utils.ChooseBox.InitChooseBox(messages);
            try
            {
                RunSteps(steps);
            }
            catch (Exception ex)
            {
                // The recorded texts are put in the exception message, since a failing step often
                // follows an error shown to the user.
                throw new Exception("the main window's steps failed; shown: " + string.Join(" | ", messages.Texts), ex);
            }
            finally
            {
                Allabex.Core.Utils.ChooseBox.InitChooseBox(null);
            }
        }

        private void RunSteps(Func<bool>[] steps)
        {
            var application = SmartApplication.Create<SignedInApplication>();
            application.ConfigPath = m_config;
            application.RegistryPath = m_registry.Path;
            application.Database = m_db;
            Assert.True(application.Init());
            // The first step waits until the navigator view exists and is visible; a missing view
            // counts as not ready.
            var done = new List<Func<bool>> { () => ((MonoControl)NavigatorPresenter.GetInstance().View)?.Visible ?? false };
            done.AddRange(steps);
            int step = 0, tries = 0;
            Exception failure = null;
            GLib.Timeout.Add(200, () =>
            {
                try
                {
                    // True moves on to the next step and resets its retry count. After 100 false
                    // tries in a row, about 20 seconds at 200 ms, the step times out. Step 0 is
                    // the navigator wait, so a test's second step is reported as "step 2".
                    if (done[step]())
                    {
                        step++;
                        tries = 0;
                    }
                    else if (++tries > 100)
                    {
                        throw new TimeoutException("step " + step);
                    }
                    // Returning true keeps the timer running while steps remain.
                    if (step < done.Count)
                        return true;
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                try
                {
                    // Closing the main form ends application.Run below. An error from closing is
                    // kept only when no step failed earlier.
                    CommonUI.MainForm.Close();
                }
                catch (Exception ex)
                {
                    failure = failure ?? ex;
                }
                // Returning false removes the timer.
                return false;
            });
            // Blocks on the main loop until the form closes; a failure caught on the loop is
            // rethrown here, on the test's thread.
            application.Run<MainForm>();
            if (failure != null)
                throw failure;
        }

        private static IEnumerable<MonoControl> Flatten(MonoControl control)
        {
            var form = control as MonoForm;
            // MDI children are not among Controls, so a form's children are added to the walk.
            var children = control.Controls.Cast<MonoControl>().Concat(form == null ? new MonoForm[0] : form.MdiChildren);
            return new[] { control }.Concat(children.SelectMany(Flatten));
        }

        // The main window and the windows of their own (a dialog), with all they hold.
        private static IEnumerable<MonoControl> All()
        {
            // Dialogs are separate top-level windows; Owner finds the control behind each dialog's
            // content area.
            var dialogs = Gtk.Window.ListToplevels().OfType<Gtk.Dialog>().Select(d => Owner(d.VBox)).Where(c => c != null);
            // Distinct drops a control that is reached more than once.
            return new[] { (MonoControl)CommonUI.MainForm }.Concat(dialogs).SelectMany(Flatten).Distinct();
        }

        // The control that holds the widget, or the first one under it.
        private static MonoControl Owner(Gtk.Widget widget)
        {
            var control = widget.Data["MonoControl"] as MonoControl;
            var container = widget as Gtk.Container;
            // A widget is linked to its control through its "MonoControl" data entry. Without one,
            // its children are searched depth-first.
            return control ?? (container == null ? null : container.Children.Select(Owner).FirstOrDefault(c => c != null));
        }

        private static T Find<T>(Func<T, bool> match = null) where T : MonoControl
        {
            return All().OfType<T>().FirstOrDefault(v => match == null || match(v));
        }

        private static DocumentEditView Form(string objectCode)
        {
            // The form is matched by the object code in its outcome info; views without outcome
            // info are skipped.
            return Find<DocumentEditView>(v => v.OutcomeInfo != null && ((DocumentOutcomeInfo)v.OutcomeInfo).ObjectCode == objectCode);
        }

        private static void Save(DocumentEditView view)
        {
            // The save tool is the one whose navigation node has the code BUTTON_SAVE; Single
            // throws unless exactly one tool matches.
            var tool = view.ToolbarsManager.Tools.Cast<Allabex.Core.MonoControls.ToolBar.ToolBase>().Select(t => t.Tag as INode<INavigationItem>)
                .Single(n => n != null && n.Data.Code == "BUTTON_SAVE");
            view.ToolbarView.FireToolClick((ToolbarNode)tool.Data, false);
        }

        private static object Cell(MonoGridControl grid, int row, string column)
        {
            return grid.Rows[row].Cells[column].Value;
        }

        private static void OpenPayment()
        {
            // Opens the edit form of DOCUMENTS_PAYMENT for the row with link 1 by calling the task
            // directly; the link is passed as a string.
            TaskProvider.Execute("Meta.Document.Edit", new Dictionary<string, object> { { "code", "DOCUMENTS_PAYMENT" }, { "link", "1" } });
        }

        // The navigator node of an object opens the object's list with its rows.
        [Fact]
        public void ListTaskOpensTheObjectsRowsFromTheNavigator()
        {
            string caption = null;
            List<object> payees = null;
            RunMainWindow(() =>
            {
                var view = (MonoControl)NavigatorPresenter.GetInstance().View;
                var node = view.Controls.Cast<MonoControl>().SelectMany(Flatten).OfType<MonoTree>().Single().Nodes.Cast<MonoTreeNode>().Single(n => n.Text == "Платёжные поручения");
                // Opens the node by calling the navigator's private OpenNode on the node found by
                // its text.
                view.GetType().GetMethod("OpenNode", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { node });
                return true;
            }, () =>
            {
                var list = Find<DocumentListView>();
                // Returns false until the list view has opened.
                if (list == null)
                    return false;
                caption = list.Text;
                var grid = Flatten(list).OfType<KSDetailizedGrid>().Single().MonoGrid;
                payees = Enumerable.Range(0, grid.Rows.Count).Select(i => Cell(grid, i, "payee")).ToList();
                return true;
            });

            Assert.Equal("Платёжные поручения", caption);
            // Both sample payments, in the order the list shows them.
            Assert.Equal(new object[] { "ООО Ромашка", "ИП Иванов" }, payees);
        }

        // A row of the list opens in its form; a field changed there and saved is written by the object's
        // save procedure, and the list shows it.
        [Fact]
        public void EditTaskOpensARowWhoseSavedFieldShowsInTheList()
        {
            object listed = null;
            RunMainWindow(() =>
            {
                TaskProvider.Execute("Meta.Document.List", new Dictionary<string, object> { { "code", "DOCUMENTS_PAYMENT" } });
                return true;
            }, () =>
            {
                var list = Find<DocumentListView>();
                if (list == null)
                    return false;
                var grid = Flatten(list).OfType<KSDetailizedGrid>().Single().MonoGrid;
                grid.ActiveRow = grid.Rows[0];
                // Row 0 is made active first, because OpenDocument is handed only the grid.
                typeof(DocumentListView).GetMethod("OpenDocument", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { grid });
                return true;
            }, () =>
            {
                var form = Form("DOCUMENTS_PAYMENT");
                if (form == null)
                    return false;
                ((KSTextBox2)form.GetControlByCode("payee")).Text = "ООО Лютик";
                Save(form);
                // Reading the list's grid after the save checks that the list shows the saved
                // value.
                listed = Cell(Flatten(Find<DocumentListView>()).OfType<KSDetailizedGrid>().Single().MonoGrid, 0, "payee");
                return true;
            });

            // The database is checked after the window has closed and the save has run.
            Assert.Equal("ООО Лютик", Run(m_db, "select payee from dbo.payments where link = 1"));
            Assert.Equal("ООО Лютик", listed);
        }

        // A new row of a form's grid (the add-row task, as the grid asks for it) gets a new link of its own and
        // is added by the save.
        [Fact]
        public void AddRowTaskAddsAGridRowThatIsSaved()
        {
            int rows = 0;
            object link = null;
            RunMainWindow(() =>
            {
                OpenPayment();
                return true;
            }, () =>
            {
                var form = Form("DOCUMENTS_PAYMENT");
                if (form == null)
                    return false;
                var grid = (KSGrid2)form.GetControlByCode("lines");
                // The flag is set as the grid sets it when it asks for a new row; AddNewRow runs
                // the add-row task.
                typeof(KSGrid2).GetField("m_addNewRow", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(grid, true);
                typeof(KSGrid2).GetMethod("AddNewRow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, null);
                rows = grid.MonoGrid.Rows.Count;
                // The new row is index 1, after the form's one sample line; the expected -1 is its
                // new link.
                link = Cell(grid.MonoGrid, 1, "link");
                Save(form);
                return true;
            });

            Assert.Equal(2, rows);
            Assert.Equal(-1, link);
            // The sample line and the added one are both stored under payment 1.
            Assert.Equal(2L, Run(m_db, "select count(*) from dbo.payment_lines where link_up = 1"));
        }

        // Ctrl+E on a link field opens the linked document (the bank) in a dialog.
        [Fact]
        public void Edit2TaskOpensTheLinkedDocumentOnCtrlE()
        {
            string name = null;
            var closedUnchanged = false;
            RunMainWindow(() =>
            {
                OpenPayment();
                return true;
            }, () =>
            {
                var form = Form("DOCUMENTS_PAYMENT");
                if (form == null)
                    return false;
                // A second timer waits for the bank form, reads its name field and closes it, then
                // returns false to stop.
                GLib.Timeout.Add(200, () =>
                {
                    var bank = Form("DICTIONARY_BANK");
                    if (bank == null)
                        return true;
                    name = ((KSTextBox2)bank.GetControlByCode("name")).Text;
                    bank.CloseView();
                    return false;
                });
                // Ctrl+E as GDK delivers it to the field's entry
                var entry = (Gtk.Widget)typeof(MonoTextEditor).GetField("m_controleditor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form.GetControlByCode("bank"));
                var ev = (Gdk.EventKey)Gdk.EventHelper.New(Gdk.EventType.KeyPress);
                Marshal.WriteIntPtr(ev.Handle, 8, entry.GdkWindow.Handle); // GdkEventKey.window (the event is not freed)
                Marshal.WriteInt32(ev.Handle, 24, (int)Gdk.ModifierType.ControlMask); // GdkEventKey.state
                Marshal.WriteInt32(ev.Handle, 28, (int)Gdk.Key.e); // GdkEventKey.keyval
                entry.ProcessEvent(ev);
                // The bank form is already gone once ProcessEvent returns. The dialog opened, was
                // read by the inner timer and closed, all within that call.
                closedUnchanged = Form("DICTIONARY_BANK") == null;
                return true;
            });

            Assert.Equal("ПАО Сбербанк", name);
            Assert.True(closedUnchanged);
        }

        // A required field left empty is not saved: the form's own message tells which field.
        [Fact]
        public void SaveWithAnEmptyRequiredFieldShowsTheFormsMessage()
        {
            string protocol = null;
            RunMainWindow(() =>
            {
                OpenPayment();
                return true;
            }, () =>
            {
                var form = Form("DOCUMENTS_PAYMENT");
                if (form == null)
                    return false;
                ((KSTextBox2)form.GetControlByCode("payee")).Text = string.Empty;
                Save(form);
                protocol = ((HtmlForm)form.Protocol).HtmlText;
                return true;
            });

            // The message names the empty field. The number field is not mentioned, so only the
            // empty required field is reported.
            Assert.Contains("Поле \"Получатель\"</td><td>не может быть пустым", protocol);
            Assert.DoesNotContain("Номер", protocol);
            // The stored payee is unchanged, so the refused save wrote nothing.
            Assert.Equal("ООО Ромашка", Run(m_db, "select payee from dbo.payments where link = 1"));
        }
    }
}
