/*
 * Two tests that drive the application through the keyboard and menu commands: a manual update
 * check against a temporary folder source, and Ctrl+Home in a dictionary's grid. The update test
 * first installs a GTK synchronization context and pumps once, registers the tasks, builds a
 * source and an installed copy on disk, configures the updater and signs in, then answers its
 * questions with CancellingChooseBox. A GLib timer polls the update window and reads its private
 * controls through Field. The dictionary test fills a three-row DataSet and sends a synthesized
 * GDK key press to the grid's tree view, which Find locates.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Data;
using Allabex.ApplicationUpdate.Mono;
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;
using Allabex.ApplicationUpdate.Mono.Forms;
using Allabex.Budget.Mono2.Addin;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.Threading;
using Allabex.Core.MonoViews.Tasks;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.Views.ViewStates;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    [Collection("start")]
    public class MainMenuUpdateAndDictionaryKeysTests
    {
        /// <summary>
        /// Unlike the other test class's variant, this one also sets an application context, which
        /// the updater and the dictionary view are given here.
        /// </summary>
        private class UpdatingApplication : TestViewApplication
        {
            // As after Init: the updater and the context.
            public UpdatingApplication() { AppUpdate = new AppUpdate(); ApplicationContext = new ProbeContext(); }

            // As after sign-in: the updater asks before it downloads.
            public void SignedIn() { Update_SmartApplication_Authenticated(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Records the last question and answers every question with 2 through both Show overloads;
        /// the update theory expects this answer to stop the download at the data-loss warning.
        /// </summary>
        private class CancellingChooseBox : IChooseBox
        {
            public string Asked;
            public int Show(string text, string caption, ChooseIcons icon, string defaultButton, params string[] arrayButtons) { Asked = text; return 2; }
            public int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton) { Asked = text; return 2; }
        }

        /// <summary>
        /// Reads a private control of BaseFormUpdate by field name and returns its Text through
        /// reflection; a wrong name makes GetField return null and the call throw.
        /// </summary>
        private static string Field(FormUpdate form, string name)
        {
            object control = typeof(BaseFormUpdate).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            return (string)control.GetType().GetProperty("Text").GetValue(control);
        }

        // "Проверить наличие обновлений" of the main menu opens the update window over the configured folder source:
        // it offers a newer version (whose download, refused at the data-loss warning, closes the window), or tells
        // that the program is up to date.
        [Theory]
        [InlineData("1.2.0.0", "Нажмите кнопку <Обновить>")]
        [InlineData("1.1.0.0", "Обновление не требуется.")]
        public void MainMenuUpdateShowsWhatTheSourceHas(string sourceVersion, string shown)
        {
            Application.Init();
            GtkSynchronizationContext.MainThreadSynchronizationContext = new GtkSynchronizationContext();
            // The context learns its UI thread on the main loop's next pass; until then it refuses work.
            do Gtk.Application.RunIteration(false); while (Gtk.Application.EventsPending());
            TaskProvider.RegisterTasks(typeof(MainMenuTasks).Assembly);
            // A unique temporary folder: source/App/<version>/App.exe is what the source offers
            // and app/App.exe is the installed program, both with the same contents.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "source", "App", sourceVersion));
            Directory.CreateDirectory(Path.Combine(dir, "app"));
            File.WriteAllText(Path.Combine(dir, "source", "App", sourceVersion, "App.exe"), "same");
            File.WriteAllText(Path.Combine(dir, "app", "App.exe"), "same");
            var app = SmartApplication.Create<UpdatingApplication>();
            var update = app.AppUpdate;
            var chooser = new CancellingChooseBox();
            ChooseBox.InitChooseBox(chooser);
            try
            {
                update.AppInfo = new AppInfo(Path.Combine(dir, "app", "App.exe")) { Version = "1.1.0.0", Alias = "App" };
                update.UpdateSourceType = UpdateSourceType.FileServer;
                update.FileServer = new DirectoryInfo(Path.Combine(dir, "source"));
                update.WorkingDir = dir;
                // The assert at the end checks that a check from the menu leaves this mode
                // unchanged.
                update.Mode = UpdateMode2.BySchedule;
                app.SignedIn();
                string protocol = null, version = null;
                bool clicked = false, closed = false;
                // All polling stops after 60 seconds, so a window that never opens fails the
                // asserts instead of hanging.
                DateTime until = DateTime.Now.AddSeconds(60);
                // Every 200 ms: wait for the window, wait for the expected text in its protocol,
                // then either close the window when no newer version is shown or it was already
                // handled, or press Update once.
                GLib.Timeout.Add(200, () =>
                {
                    var form = update.ProgressForm as FormUpdate;
                    if (closed) return false;
                    // Before the window is visible the timer keeps running until the deadline,
                    // then stops with protocol still null.
                    if (form == null || !form.Visible) return DateTime.Now < until;
                    protocol = Field(form, "rtbProtocol");
                    if (!protocol.Contains(shown) && DateTime.Now < until) return true;
                    version = Field(form, "lblNewVersion");
                    if (version == "" || clicked)
                    {
                        form.Close();
                        return false;
                    }
                    clicked = true;
                    // Subscribed before the click so a close caused by the refused download is
                    // counted.
                    form.FormClosed += (s, e) => closed = true;
                    ((MonoButton)typeof(BaseFormUpdate).GetField("btnUpdate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).PerformClick();
                    return true;
                });

                // The timer's callbacks run during this call; the asserts below read what they
                // recorded.
                TaskProvider.Execute(Commands.UpdatePlugin);

                Assert.True(protocol != null && protocol.Contains(shown), protocol);
                Assert.Equal(sourceVersion == "1.2.0.0" ? sourceVersion : "", version);
                Assert.Equal(sourceVersion == "1.2.0.0" ? app.DataLossWarning : null, chooser.Asked);
                Assert.Equal(clicked, closed);
                Assert.Equal(UpdateMode2.BySchedule, update.Mode);
            }
            finally
            {
                // The chooser is global, so it is reset even when an assert fails.
                ChooseBox.InitChooseBox(null);
                // The updater is disposed before its working folder is deleted.
                update.Dispose();
                Directory.Delete(dir, true);
            }
        }

        // A dictionary's list from the keyboard in a real window: Ctrl+Home goes to the first row (064's grid raised
        // KeyDown only from its box, which swallows the keys its tree view leaves, so the view's handler never ran).
        [Fact]
        public void DictionaryGridGoesToTheFirstRowOnCtrlHome()
        {
            Application.Init();
            var app = SmartApplication.Create<UpdatingApplication>();
            var data = new DataSet();
            var table = data.Tables.Add("CURRENCY");
            table.Columns.Add("LINK", typeof(int));
            table.Columns.Add("NAME", typeof(string));
            table.Columns.Add("CHECKED", typeof(int));
            for (int i = 1; i <= 3; i++)
                table.Rows.Add(i, "Валюта " + i, 0);
            var view = new DictionaryView { OutcomeInfo = new DocumentSelectOutcomeInfo
            {
                Outcome = new RelationalOutcome { Data = data },
                OutcomeIdentifier = new DictionaryIdentifier("CURRENCY"),
                DocumentSettings = new DocumentSettingsOutcome { Title = "Валюты", OpenCode = "NAME", CloseCode = "LINK" },
                DataIsUpdatedFromServer = true,
            } };
            // The view is drawn as a single-selection choice form before it is shown.
            view.Draw(new MacrosViewState { DictionaryArguments = new DictionaryArguments { ShowSelectForm = true }, Selection = Selection.Single });
            view.Show();
            try
            {
                var grid = view.KSCtrlGrid.MonoGrid;
                // Rows[2] is the third and last row, so a move to index 0 can only come from the
                // key.
                grid.ActiveRow = grid.Rows[2];
                // Reads the grid's private Bin widget and searches it for the first Gtk.TreeView,
                // which gets the focus as a user's click would give it.
                var tree = Find<Gtk.TreeView>((Gtk.Widget)typeof(MonoControl).GetField("Bin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(grid));
                tree.GrabFocus();
                var ev = (Gdk.EventKey)Gdk.EventHelper.New(Gdk.EventType.KeyPress);
                Marshal.WriteIntPtr(ev.Handle, 8, tree.GdkWindow.Handle); // GdkEventKey.window (the event is not freed)
                Marshal.WriteInt32(ev.Handle, 24, (int)Gdk.ModifierType.ControlMask); // GdkEventKey.state
                Marshal.WriteInt32(ev.Handle, 28, (int)Gdk.Key.Home); // GdkEventKey.keyval
                // Dispatching through the toplevel lets GTK route the key to the focused tree view
                // and propagate it as a real key press.
                tree.Toplevel.ProcessEvent(ev);

                Assert.Equal(0, grid.ActiveRow.Index);
            }
            finally
            {
                view.Close();
                app.AppUpdate.Dispose();
            }
        }

        /// <summary>
        /// Depth-first: returns the widget itself if it is a T, otherwise the first match found
        /// among a container's children, or null for a non-container with no match.
        /// </summary>
        private static T Find<T>(Gtk.Widget widget) where T : Gtk.Widget
        {
            return widget as T ?? (widget as Gtk.Container)?.Children.Select(Find<T>).FirstOrDefault(w => w != null);
        }
    }
}
