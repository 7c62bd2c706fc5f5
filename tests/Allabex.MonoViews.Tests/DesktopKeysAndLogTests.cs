/*
 * Checks, on the running Gtk loop, that the error log dialog reports the same size before and
 * after its window is asked to lay out again three more times, and that its cancel button closes
 * it. The test registers the main menu tasks, a modal frame type, a subclass of the log view and
 * the log presenter. It then schedules a timer and runs the show-log command, and the asserts
 * after that command expect the timer to have finished its four runs by the time the command
 * returns.
 */
using System;
using System.Reflection;
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;
using Allabex.Budget.Mono2.Addin;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Abstract.Frames;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.Tasks;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Tasks;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.ViewStates;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    [Collection("start")]
    public class DesktopErrorLogCloseTests
    {
        /// <summary>
        /// Gives the application an update component; the empty closing override means closing the
        /// main form at the end runs none of the base class's closing handling.
        /// </summary>
        private class AppWithUpdate : TestViewApplication
        {
            public AppWithUpdate() { AppUpdate = new AppUpdate(); }
            protected override void OnMainFormClosing(object sender, Allabex.Core.Views.UI.MainForm.ClosingEventArgs e) { }
        }

        /// <summary>
        /// Keeps the most recently drawn instance in a static field so the timer callback can reach
        /// the dialog the presenter made.
        /// </summary>
        private class LastLogView : ErrorLogView
        {
            public static LastLogView Last;
            public override void Draw(IViewState viewState) { Last = this; base.Draw(viewState); }
        }

        // The error log (an ordinary user's) keeps its size while it is laid out again, and «Закрыть» closes it.
        [Fact]
        public void ErrorLogKeepsItsSizeAndClosesOnClose()
        {
            TaskProvider.RegisterTasks(typeof(MainMenuTasks).Assembly);
            Gtk.Application.Init();
            var form = new MainForm();
            SmartApplication.Create<AppWithUpdate>().InitMainForm(form);
            form.Show();
            Allabex.Core.ApplicationContext.Current = new ProbeContext { ProjectClass = new ProjectClass { EmailAddress = "support@example.org" } };
            FrameProvider.RegisterFrameType<ModalFrame>(FrameType.Modal);
            ViewProvider.RegisterView<IErrorLogView, LastLogView>();
            PresenterProvider.RegisterPresenter<ErrorLogPresenter>();
            string before = null, after = null;
            int ticks = 0;
            GLib.Timeout.Add(300, () =>
            {
                // Bin is a private field of the MonoControl base, read by reflection to get the
                // Gtk toplevel window that holds the view.
                var window = ((Gtk.Widget)typeof(MonoControl).GetField("Bin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(LastLogView.Last)).Toplevel;
                // The size is captured only on the first run, before any resize has been queued.
                if (ticks == 0) before = LastLogView.Last.Size.ToString();
                window.QueueResize();
                // Runs one to three return true and keep the timer alive; on the fourth run the
                // size is read again, cancel is clicked and false ends the timer.
                if (++ticks < 4) return true;
                after = LastLogView.Last.Size.ToString();
                ((MonoButton)typeof(ErrorLogView).GetField("utbCancel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(LastLogView.Last)).PerformClick();
                return false;
            });

            TaskProvider.Execute(Commands.ShowLog, "x");

            form.Close();
            // A count of 4 shows the timer reached its final run, where cancel is clicked.
            Assert.Equal(4, ticks);
            Assert.Equal(before, after);
        }
    }
}
