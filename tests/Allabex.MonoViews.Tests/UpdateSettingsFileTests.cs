/*
 * Drives the settings-file window end to end. The test sets up a main form and an application,
 * registers the menu tasks, installs a choose box that records texts, then runs the task by name.
 * A GLib timer is queued beforehand because the modal window is open while the task runs. The
 * timer finds the window by title, reads the grid's data source and clicks close through private
 * fields, keeping any exception in a variable. The finally block resets the choose box and closes
 * the main form before the assertions run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Allabex.Core;
using Allabex.Core.Utils;
using Allabex.Core.DomainControllers;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.Tasks;
using Allabex.Core.Tasks;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    // Desktop jobs of 065 no other test runs: the update settings file («Формирование файла настроек»).
    [Collection("start")]
    public class UpdateSettingsFileTests
    {
        /// <summary>
        /// Installed through ChooseBox.InitChooseBox in place of the interactive box: both
        /// overloads record the text and answer 1 without waiting for a user, so the test can check
        /// that no message was shown.
        /// </summary>
        private class RecordingChooseBox : IChooseBox
        {
            public readonly List<string> Texts = new List<string>();

            public int Show(string text, string caption, ChooseIcons icon, string defaultButton, params string[] arrayButtons)
            {
                Texts.Add(text);
                return 1;
            }

            public int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton)
            {
                Texts.Add(text);
                return 1;
            }
        }

        // The main window's application; closing its main window asks nothing.
        private class WindowApplication : Allabex.Budget.Mono2.Addin.TestViewApplication
        {
            protected override void OnMainFormClosing(object sender, Allabex.Core.Views.UI.MainForm.ClosingEventArgs e) { }
        }

        /// <summary>
        /// Depth-first search: a widget whose Data["MonoControl"] holds a T is returned, otherwise
        /// each child of a container is searched in order and the first hit wins; a non-container
        /// with no match gives null.
        /// </summary>
        private static T Find<T>(Gtk.Widget widget) where T : class
        {
            return widget.Data["MonoControl"] as T ?? (widget as Gtk.Container)?.Children.Select(Find<T>).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// Reads a non-public instance field by reflection; an unknown name makes GetField return
        /// null and the GetValue call throw NullReferenceException.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        // Core.MakeConfigUpdate shows the settings marked for the update by category in a modal window; «Закрыть»
        // closes it.
        [Fact]
        public void UpdateSettingsFileOpensAndCloses()
        {
            Application.Init();
            var mainForm = new MainForm();
            SmartApplication.Create<WindowApplication>().InitMainForm(mainForm);
            TaskProvider.RegisterTasks(typeof(MainMenuTasks).Assembly);
            var box = new RecordingChooseBox();
            ChooseBox.InitChooseBox(box);
            Exception error = null;
            object data = null;
            // Queued before Execute so it runs from the main loop after 300 ms, while the window
            // is up; returning false stops the timer after that one run.
            GLib.Timeout.Add(300, () =>
            {
                var window = Gtk.Window.ListToplevels().Single(w => w.Visible && w.Title == "Формирование файла настроек");
                try
                {
                    var form = Find<FormUpdateConfig>(window);
                    data = Field<MonoGridControl>(form, "configGrid").DataSource;
                    Field<MonoButton>(form, "closeButton").PerformClick();
                }
                catch (Exception e)
                {
                    // The exception is kept for the assertion after Execute returns, and the
                    // window is destroyed so the task's window can end instead of staying open.
                    error = e;
                    window.Destroy();
                }
                return false;
            });
            try
            {
                TaskProvider.Execute("Core.MakeConfigUpdate");
            }
            finally
            {
                // Reset in finally, so the recording box is not left installed even when Execute
                // throws.
                ChooseBox.InitChooseBox(null);
                mainForm.Close();
            }
            Assert.Null(error);
            // An empty list means the task showed no message box on its way.
            Assert.Empty(box.Texts);
            // the desktop's settings mark none for the update: its settings table is empty
            Assert.Empty(((System.Data.DataSet)data).Tables["Settings"].Rows);
        }
    }
}
