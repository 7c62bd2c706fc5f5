/*
 * Checks that the error log's «Сохранить как...» saves a zip holding the application's summary and
 * the attached file where the save dialog says. The dialogs are driven by GLib timers: one answers
 * any message dialog and records its title, one fills in the log view and clicks save, and a
 * third, set up just before that click, answers the save dialog. The show-log command returns once
 * the log view's cancel is clicked, after which the zip is opened and its entry names are checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;
using Allabex.Budget.Mono2.Addin;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.Abstract.Frames;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.Tasks;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Tasks;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.ViewStates;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // Desktop jobs no other test runs: the error log's «Сохранить как...» (the logs zipped and saved where the save
    // dialog says).
    [Collection("start")]
    public class ErrorLogSaveTests
    {
        /// <summary>
        /// Same update-enabled application as in the close test; the empty closing override keeps
        /// closing the main form from running the base closing handling.
        /// </summary>
        private class AppWithUpdate : TestViewApplication
        {
            public AppWithUpdate() { AppUpdate = new AppUpdate(); }
            protected override void OnMainFormClosing(object sender, Allabex.Core.Views.UI.MainForm.ClosingEventArgs e) { }
        }

        /// <summary>
        /// Keeps the most recently drawn log view so the timer can reach the dialog the presenter
        /// made.
        /// </summary>
        private class LastLogView : ErrorLogView
        {
            public static LastLogView Last;
            public override void Draw(IViewState viewState) { Last = this; base.Draw(viewState); }
        }

        // Answers every message box (the archive's list of files not found) with its first button.
        private class SilentChooseBox : Allabex.Core.Utils.IChooseBox
        {
            public int Show(string text, string caption, Allabex.Core.Utils.ChooseIcons icon, string defaultButton, params string[] arrayButtons) { return 1; }
            public int Show(string text, string caption, Allabex.Core.Utils.ChooseIcons icon, string buttons, int defaultButton) { return 1; }
        }

        /// <summary>
        /// Walks from the runtime type up through base types, so private fields of base classes
        /// such as MonoControl are found too; a name no class in the chain declares ends in an
        /// exception once the walk passes object.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            for (var type = owner.GetType(); ; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
        }

        // Answers the next save dialog with the file of the folder («Сохранить»).
        private static void Answer(string dir, string name)
        {
            // Caps the folder changes at 50 runs, about ten seconds at 200 ms, after which the
            // name is given anyway.
            var tries = 0;
            GLib.Timeout.Add(200, () =>
            {
                var chooser = Gtk.Window.ListToplevels().OfType<Gtk.FileChooserDialog>().FirstOrDefault(w => w.Visible);
                // The save dialog is not open yet, so the timer keeps polling.
                if (chooser == null)
                    return true;
                // the chooser changes its folder in the background: the name is given once it is in the folder
                if (chooser.CurrentFolder != dir && ++tries < 50)
                {
                    chooser.SetCurrentFolder(dir);
                    return true;
                }
                chooser.CurrentName = name;
                // Exactly one button in the action area must carry the label "Сохранить", or
                // Single throws.
                chooser.ActionArea.Children.OfType<Gtk.Button>().Single(b => b.Label == "Сохранить").Click();
                return false;
            });
        }

        // «Журнал ошибок»: «Сохранить как...» saves the zip of the application's summary and the file ticked to go along
        // («Прикрепить файл», its box enabled by the tick) where the save dialog says.
        [Fact]
        public void ErrorLogSavesTheZipOfItsLogsAndTheAttachedFile()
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
            Allabex.Core.Utils.ChooseBox.InitChooseBox(new SilentChooseBox());
            // A fresh folder under the temp path holds the attached note and the saved zip and is
            // deleted in the finally block.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "note.txt"), "отчёт не открывается");
            var errors = new List<string>();
            // Answers every visible message dialog with OK and records its title; it keeps running
            // until removed in the finally block, and an empty list means none appeared.
            var watch = GLib.Timeout.Add(200, () =>
            {
                foreach (var dialog in Gtk.Window.ListToplevels().OfType<Gtk.MessageDialog>().Where(w => w.Visible))
                {
                    errors.Add(dialog.Title);
                    dialog.Respond(Gtk.ResponseType.Ok);
                }
                return true;
            });
            var attached = false;
            GLib.Timeout.Add(300, () =>
            {
                var view = LastLogView.Last;
                try
                {
                    // The checkbox is ticked first, and the asserts expect that to enable the
                    // attach-file editor.
                    Field<MonoCheckEditor>(view, "uceAttach").Checked = true;
                    var attach = Field<MonoTextEditor>(view, "uteAttachFile");
                    attached = attach.Enabled;
                    // Sets the editor's inner Gtk.Entry directly, the widget a user would type
                    // into.
                    Field<Gtk.Entry>(attach, "m_controleditor").Text = Path.Combine(dir, "note.txt"); // typed
                    // Scheduled before the click so the timer is waiting when the save dialog
                    // opens.
                    Answer(dir, "log.zip");
                    Field<MonoButton>(view, "utbSaveAs").PerformClick();
                }
                finally
                {
                    // Cancel always runs, so the log dialog closes and the command returns even if
                    // a step above throws.
                    Field<MonoButton>(view, "utbCancel").PerformClick();
                }
                return false;
            });
            try
            {
                TaskProvider.Execute(Commands.ShowLog, "Не открывается отчёт");

                Assert.Empty(errors);
                Assert.True(attached);
                using (var zip = new ZipFile(Path.Combine(dir, "log.zip")))
                {
                    var names = zip.Cast<ZipEntry>().Select(e => e.Name).ToList();
                    Assert.Contains("note.txt", names);
                    // The summary's entry name carries today's date in yyyyMMdd form.
                    Assert.Contains("app" + DateTime.Now.ToString("yyyyMMdd") + ".config", names);
                }
            }
            finally
            {
                GLib.Source.Remove(watch);
                Allabex.Core.Utils.ChooseBox.InitChooseBox(null);
                form.Close();
                Directory.Delete(dir, true);
            }
        }
    }
}
