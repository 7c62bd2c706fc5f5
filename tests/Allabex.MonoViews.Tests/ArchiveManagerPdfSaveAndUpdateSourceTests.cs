using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Allabex.ApplicationUpdate.Mono;
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;
using Allabex.ApplicationUpdate.Mono.Forms;
using Allabex.Core.Chips.Pdf.Mono;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.Threading;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.WCF.Common;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // Desktop jobs no other test runs: the updater's archive manager and folder source as the update settings
    // open them, and the PDF viewer's «Сохранить как...» (064's grid drawing and its save and folder dialogs).
    public class ArchiveManagerPdfSaveAndUpdateSourceTests
    {
        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static FormArchiveManager Owner(Gtk.Widget widget)
        {
            var control = widget.Data["MonoControl"] as MonoControl;
            while (control != null && !(control is FormArchiveManager))
                control = control.Parent;
            if (control != null)
                return (FormArchiveManager)control;
            var container = widget as Gtk.Container;
            return container == null ? null : container.Children.Select(Owner).FirstOrDefault(f => f != null);
        }

        // «Архив версий...» (058 AppUpdate.OpenArchiveManager, from 065's update settings): the versions kept
        // beside the program draw in its list (064's grid wrote its cells' default colour into their markup by
        // its system name, which the markup refused, and drawing a cell left without text threw: mended), and
        // «Удалить» answered «Да» deletes the chosen version's folder.
        [Fact]
        public void ArchiveManagerDrawsItsVersionsAndDeletesTheChosenOne()
        {
            Application.Init();
            GtkSynchronizationContext.MainThreadSynchronizationContext = new GtkSynchronizationContext();
            Gtk.Application.RunIteration(false);
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var archive = Path.Combine(dir, AppUpdateConstants.ArchiveFolderName);
            foreach (var version in new[] { "1.0.0.0", "1.1.0.0" })
            {
                Directory.CreateDirectory(Path.Combine(archive, version));
                File.WriteAllText(Path.Combine(archive, version, Path.GetFileName(AppHostInfo.ExecutableFile)), version);
            }
            var errors = new List<string>();
            string[] shown = null;
            // an error the main loop catches shows a modal dialog: noted and closed, so the test cannot hang
            var watch = GLib.Timeout.Add(200, () =>
            {
                foreach (var dialog in Gtk.Window.ListToplevels().OfType<Gtk.MessageDialog>().Where(w => w.Visible))
                {
                    errors.Add(dialog.Title);
                    dialog.Respond(Gtk.ResponseType.Ok);
                }
                return true;
            });
            GLib.Timeout.Add(300, () =>
            {
                var window = Gtk.Window.ListToplevels().FirstOrDefault(w => w.Visible && w.Title == "Менеджер архивов");
                if (window == null)
                    return true;
                var form = Owner(window);
                for (var i = 0; i < 20 && Gtk.Application.EventsPending(); i++)
                    Gtk.Application.RunIteration(false);
                var grid = (MonoGridControl)Field(form, "gridArchive");
                shown = grid.Rows.Cast<MonoGridRow>().Select(r => (string)r.GetCellValue("Name")).ToArray();
                grid.ActiveRow = grid.Rows[1];
                GLib.Timeout.Add(200, () =>
                {
                    var box = Gtk.Window.ListToplevels().OfType<Gtk.Dialog>().FirstOrDefault(w => w.Visible && w.Title == "Внимание!");
                    if (box == null)
                        return true;
                    box.Respond(6); // «Да»
                    return false;
                });
                ((MonoButton)Field(form, "btnDelete")).PerformClick();
                ((MonoButton)Field(form, "btnClose")).PerformClick();
                return false;
            });
            try
            {
                AppUpdate.OpenArchiveManager(new AppInfo(Path.Combine(dir, "App.exe")) { AppConfigFilePath = Path.Combine(dir, "App.exe.config") }, null);

                Assert.Empty(errors);
                Assert.Equal(new[] { "1.1.0.0", "1.0.0.0" }, shown);
                Assert.Equal(new[] { "1.1.0.0" }, Directory.GetDirectories(archive).Select(Path.GetFileName));
            }
            finally
            {
                GLib.Source.Remove(watch);
                Directory.Delete(dir, true);
            }
        }

        // The PDF viewer's «Сохранить как...» (063, as 072's image list shows a PDF) copies the open PDF to the
        // file picked in the save dialog, which then closes (064's save dialog answered «Сохранить» with a response
        // read as Cancel, so no save dialog of the client ever saved, and 064's dialogs stayed on the screen once
        // answered: mended).
        [Fact]
        public void PdfViewerSavesTheOpenPdfWhereThePickedFileIs()
        {
            Application.Init();
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var pdf = Path.Combine(dir, "doc.pdf");
            var objects = new[] { "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>", "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 100] >>" };
            var text = new System.Text.StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(text.Length);
                text.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            var xref = text.Length;
            text.Append("xref\n0 4\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                text.Append(offset.ToString("D10")).Append(" 00000 n \n");
            text.Append("trailer\n<< /Size 4 /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllText(pdf, text.ToString(), System.Text.Encoding.ASCII);
            var form = new MonoForm { Text = "PDF", Size = new System.Drawing.Size(640, 480) };
            var viewer = new PDFViewerCtrl { AppTitle = "Test", Dock = MonoDockStyle.Fill };
            form.Controls.Add(viewer);
            var tries = 0;
            GLib.Timeout.Add(200, () =>
            {
                var chooser = Gtk.Window.ListToplevels().OfType<Gtk.FileChooserDialog>().FirstOrDefault(w => w.Visible);
                if (chooser == null)
                    return true;
                // the chooser changes its folder in the background: the name is given once it is in the folder
                if (chooser.CurrentFolder != dir && ++tries < 50)
                {
                    chooser.SetCurrentFolder(dir);
                    return true;
                }
                chooser.CurrentName = "copy.pdf";
                chooser.ActionArea.Children.OfType<Gtk.Button>().Single(b => b.Label == "Сохранить").Click();
                return false;
            });
            try
            {
                form.Show();
                Assert.True(viewer.LoadPDF(pdf, "doc.pdf"));
                var manager = (ToolbarsManager)Field(viewer, "ultraToolbarsManager1");
                typeof(ToolbarsManager).GetMethod("OnToolClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(manager, new object[] { new ToolClickEventArgs(manager.Toolbars[0].Tools["btnSave"]) });

                Assert.Equal(File.ReadAllBytes(pdf), File.ReadAllBytes(Path.Combine(dir, "copy.pdf")));
                Assert.DoesNotContain(Gtk.Window.ListToplevels().OfType<Gtk.FileChooserDialog>(), w => w.Visible);
            }
            finally
            {
                viewer.Clean();
                form.Close();
                Directory.Delete(dir, true);
            }
        }

        // The update settings' folder source (065 UpdateSourceControl, «...»): the folder picked in the folder dialog
        // becomes the source's path (064's folder dialog answered OK with a response read as Cancel and never took
        // the folder picked: mended).
        [Fact]
        public void UpdateSourceTakesTheFolderPickedInTheDialog()
        {
            Application.Init();
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "updates"));
            using (var update = new AppUpdate())
            using (var control = new Allabex.Core.MonoViews.Controls.UpdateSourceControl(update))
            {
                var form = new MonoForm();
                form.Controls.Add(control);
                form.Show();
                var tries = 0;
                GLib.Timeout.Add(200, () =>
                {
                    var chooser = Gtk.Window.ListToplevels().OfType<Gtk.FileChooserDialog>().FirstOrDefault(w => w.Visible);
                    if (chooser == null)
                        return true;
                    // the chooser reads the folder in the background: the pick shows once it has
                    if (chooser.Filename != Path.Combine(dir, "updates") && ++tries < 50)
                    {
                        chooser.SetFilename(Path.Combine(dir, "updates"));
                        return true;
                    }
                    chooser.ActionArea.Children.OfType<Gtk.Button>().Single(b => b.Label == "OK").Click();
                    return false;
                });
                try
                {
                    ((MonoButton)Field(control, "buttonOpen")).PerformClick();

                    Assert.Equal(Path.Combine(dir, "updates"), ((MonoTextBox)Field(control, "textUpdFileSource")).Text);
                }
                finally
                {
                    form.Close();
                    Directory.Delete(dir, true);
                }
            }
        }
    }
}
