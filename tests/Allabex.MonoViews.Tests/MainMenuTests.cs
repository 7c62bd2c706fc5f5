/*
 * Tests of the main window's menu: a menu and toolbar built from a navigation tree, the
 * close-all-windows and activate-child commands, and the show-log command opening the error log
 * dialog. Each test that needs a window calls StartMainForm, which initialises GTK and binds a new
 * MainForm to a test application. Commands run through TaskProvider after the tasks of
 * MainMenuTasks' assembly are registered. Pump drains pending GTK events so that shown and closed
 * windows take effect before the asserts. The class snapshots the profile folder at construction
 * and deletes in Dispose only the files added since.
 */
using System;
using System.IO;
using System.Linq;
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;
using Allabex.Budget.Mono2.Addin;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Abstract.Frames;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.Tasks;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Personalization;
using Allabex.Core.Tasks;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Events.EventHandlers;
using Allabex.Core.DomainModels;
using Allabex.Core.Views.Objects;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.ViewStates;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection run one after another, which these need because they
    /// share the GTK loop and the static providers and application context.
    /// </summary>
    [Collection("start")]
    public class MainMenuTests : IDisposable
    {
        // Closing the main window saves its layout among the user's profiles; the files the tests add are removed.
        private readonly string[] m_profiles = ListProfiles();

        private static string[] ListProfiles()
        {
            var path = Profile<object>.ProfilePath;
            // With no profile folder yet the snapshot is empty, so every profile file found at
            // Dispose counts as added and is deleted.
            return Directory.Exists(path) ? Directory.GetFiles(path) : new string[0];
        }

        public void Dispose()
        {
            // Except keeps only names absent from the snapshot, so profiles that existed before
            // the test are left alone even if the test rewrote them.
            foreach (var file in ListProfiles().Except(m_profiles))
                File.Delete(file);
        }

        // A desktop application with its updater, as MonoApplication.OnInit makes it.
        private class UpdatingApplication : TestViewApplication
        {
            public UpdatingApplication() { AppUpdate = new AppUpdate(); }

            // Not started: closing its main window asks no open windows.
            protected override void OnMainFormClosing(object sender, Allabex.Core.Views.UI.MainForm.ClosingEventArgs e) { }
        }

        // Remembers what the error log view was drawn with.
        private class SeenErrorLogView : ErrorLogView
        {
            /// <summary>
            /// Static because ViewProvider builds the view itself, so the test has no reference to
            /// it; each Draw overwrites both fields, and the test resets State before use.
            /// </summary>
            public static ErrorLogViewState State;
            public static SeenErrorLogView Last;

            // The user presses "Cancel".
            public void Cancel()
            {
                ((MonoButton)typeof(ErrorLogView).GetField("utbCancel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(this)).PerformClick();
            }

            /// <summary>
            /// Both fields are assigned before base.Draw, so they are set even if the base drawing
            /// throws.
            /// </summary>
            public override void Draw(IViewState viewState)
            {
                Last = this;
                State = viewState as ErrorLogViewState;
                base.Draw(viewState);
            }
        }

        private static void Pump()
        {
            // Caps the loop at 50 non-blocking iterations and stops early once the queue is empty,
            // so a handler that keeps posting events cannot hang the test.
            for (int i = 0; i < 50 && Gtk.Application.EventsPending(); i++)
                Gtk.Application.RunIteration(false);
        }

        private static MainForm StartMainForm()
        {
            // GTK must be initialised before any widget, including MainForm, is constructed.
            Application.Init();
            var form = new MainForm();
            // Binding the form to the application means a later form.Close reaches the
            // application's closing handler, which UpdatingApplication leaves empty.
            SmartApplication.Create<UpdatingApplication>().InitMainForm(form);
            return form;
        }

        // The main menu view draws the main window's menu and main toolbar from the server's navigation tree.
        [Fact]
        public void MainWindowBuildsItsMenuAndToolbarFromNavigationNodes()
        {
            var form = StartMainForm();
            var outcome = new NavigationTreeOutcome();
            // One popup pad holding one simple button whose PluginName is the close-all command.
            var pad = outcome.Tree.AddChild(new NavigatorNode { Code = "MENU_WINDOWS", Name = "Окна", NodeStyle = UINodeStyle.PopupMenu });
            pad.AddChild(new NavigatorNode { Code = "MENU_WIN_CLOSE_ALL", Name = "Закрыть все", NodeStyle = UINodeStyle.SimpleButton, PluginName = Commands.WinCloseAll });
            try
            {
                // The presenter is disposed right after Open, so the asserts below also show that
                // the built tools stay on the form's toolbars manager after it.
                using (var presenter = new MainMenuPresenter(new MainMenuView()))
                    presenter.Open(new BaseViewableOutcomeInfo { Outcome = outcome });

                var menu = form.ToolbarsManager.Toolbars["MAINMENU"];
                // Single fails unless the menu holds exactly the one pad, and IsType fails unless
                // it became a popup tool.
                var popup = Assert.IsType<PopupMenuTool>(menu.Tools.Cast<ToolBase>().Single());
                Assert.Equal("Окна", popup.SharedProps.Caption);
                Assert.Equal(new[] { "Закрыть все" }, popup.Tools.Cast<ToolBase>().Select(t => t.SharedProps.Caption).ToArray());
                // Only the toolbar's existence is checked; the tree holds no toolbar nodes.
                Assert.True(form.ToolbarsManager.Toolbars.Exists("MAINTOOLBAR"));
            }
            finally
            {
                // In finally so the window is closed even when an assert fails; closing saves a
                // layout profile that Dispose removes.
                form.Close();
            }
        }

        // "Close all windows" of the main menu closes the child windows of the main window.
        [Fact]
        public void WindowCloseAllClosesTheChildWindows()
        {
            // Execute finds commands only in this registry, so registration must come before it.
            TaskProvider.RegisterTasks(typeof(MainMenuTasks).Assembly);
            var form = StartMainForm();
            form.Show();
            // Setting MdiParent makes each form a child of the main window, which the count below
            // relies on.
            new MonoForm { Text = "Документ 1", MdiParent = form }.Show();
            new MonoForm { Text = "Документ 2", MdiParent = form }.Show();
            Pump();
            Assert.Equal(2, form.MdiChildren.Length);

            // The main form is the task's argument; the pump after it lets the closes be processed
            // before MdiChildren is read.
            TaskProvider.Execute(Commands.WinCloseAll, form);
            Pump();

            Assert.Empty(form.MdiChildren);
            form.Close();
        }

        // Records the child window the presenter activates.
        private class RecordingMenuView : IMainMenuView
        {
            /// <summary>
            /// Stays -1 when the presenter never calls ActivateChild, which is what the ignored
            /// codes expect.
            /// </summary>
            public int Activated = -1;
            public event ViewEH CallHandler;
            public event EventHandler<MainMenuEventArgs> ToolClick;
            public event EventHandler<OpenedViewEventArgs> Drawn;
            public event OnWindowActivated WindowActivated;
            public ViewContext ViewContext { get; set; }
            public bool IsInitialized { get; set; }
            public IOutcomeInfo OutcomeInfo { get; set; }
            /// <summary>
            /// These members return null because the activation task does not use the form in these
            /// cases.
            /// </summary>
            public object ToolbarsManager { get { return null; } }
            public void Configure() { }
            public void Draw() { }
            public object GetMainForm() { return null; }
            public void ChangeState(string code, bool state) { }
            public void OnClosing() { }
            public void BindMdiParent(object formObj) { }
            public void ActivateChild(int childNum) { Activated = childNum; }
            public void Dispose() { }
        }

        // The window list's items are "MENU_WINDOWS_WIN__<n>": n is activated; other codes are ignored.
        [Theory]
        [InlineData("MENU_WINDOWS_WIN__3", 3)]
        [InlineData("MENU_WINDOWS_WIN__x", -1)]
        [InlineData("MENU_FILE_EXIT", -1)]
        public void WindowListActivatesTheChildOfItsNumber(string toolCode, int activated)
        {
            TaskProvider.RegisterTasks(typeof(MainMenuTasks).Assembly);
            var view = new RecordingMenuView();

            // The presenter is the task's target and the tool code its argument:
            // "MENU_WINDOWS_WIN__3" calls ActivateChild(3), while "MENU_WINDOWS_WIN__x" and
            // "MENU_FILE_EXIT" call nothing and leave -1.
            TaskProvider.Execute(Commands.WinActivateChild, new MainMenuPresenter(view), toolCode);

            Assert.Equal(activated, view.Activated);
        }

        // "Show log" opens the error log dialog with today's logs of the application and updater and the message.
        [Fact]
        public void ShowLogOpensTheErrorLogWithTodaysLogs()
        {
            TaskProvider.RegisterTasks(typeof(MainMenuTasks).Assembly);
            var form = StartMainForm();
            form.Show();
            Pump();
            // A general administrator: the dialog also offers the server's logs.
            var context = new ProbeContext { ProjectClass = new ProjectClass { EmailAddress = "support@example.org" } };
            context.ConnectionSettings.UserIsGeneralAdmin = true;
            // The context is static and global, so this replaces it for every later test in the
            // process.
            Allabex.Core.ApplicationContext.Current = context;
            // These registrations let the show-log task build an error log presenter whose view is
            // SeenErrorLogView inside a modal frame.
            FrameProvider.RegisterFrameType<ModalFrame>(FrameType.Modal);
            ViewProvider.RegisterView<IErrorLogView, SeenErrorLogView>();
            PresenterProvider.RegisterPresenter<ErrorLogPresenter>();
            // Cleared so that a State left by an earlier run cannot pass the asserts.
            SeenErrorLogView.State = null;
            var shown = false;
            // Fires once after 500 ms inside the modal loop, notes that the dialog is visible,
            // then presses Cancel so the loop ends and Execute returns.
            GLib.Timeout.Add(500, () =>
            {
                shown = SeenErrorLogView.Last.Visible;
                SeenErrorLogView.Last.Cancel();
                return false;
            });

            // Runs a modal loop until the dialog closes.
            TaskProvider.Execute(Commands.ShowLog, "Не открывается отчёт");

            Assert.True(shown);
            Assert.Equal("Не открывается отчёт", SeenErrorLogView.State.Message);
            // LogApp must name today's log: for a run on the fifth of March of a year it must
            // contain that year followed by 0305.
            Assert.Contains(DateTime.Now.ToString("yyyyMMdd"), SeenErrorLogView.State.LogApp);
            Assert.EndsWith(".zip", SeenErrorLogView.State.LogFile);
            form.Close();
        }
    }
}
