using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Allabex.Core.DomainControllers;
using Allabex.Core.MonoControls;
using Allabex.Meta.MonoViews.KSControls;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 064's dialogs and controls as the views use them, in jobs no other test runs.
    public class FileChooserFieldTests
    {
        private class ChooserProbe : ProbeApplication
        {
            public ChooserProbe() { ApplicationContext = new ProbeContext(); }
        }

        // 072's file field («...» of a form's file chooser) takes the file picked in the open dialog, and again on
        // the next pick (064's open dialog was destroyed as «Открыть» was pressed, so the file picked read empty and
        // the same dialog could not open again; 065's error log attached nothing the same way: mended).
        [Fact]
        public void FileChooserTakesTheFilePickedEachTime()
        {
            Application.Init();
            var previous = Allabex.Core.ApplicationContext.Current;
            SmartApplication.Create<ChooserProbe>();
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var field = new KSFileChooser2();
            field.Initialize();
            var click = typeof(KSFileChooser2).GetMethod("buttonFile_Click", BindingFlags.NonPublic | BindingFlags.Instance);
            try
            {
                foreach (var name in new[] { "a.xml", "b.xml" })
                {
                    var file = Path.Combine(dir, name);
                    File.WriteAllText(file, "x");
                    var tries = 0;
                    GLib.Timeout.Add(200, () =>
                    {
                        var chooser = Gtk.Window.ListToplevels().OfType<Gtk.FileChooserDialog>().FirstOrDefault(w => w.Visible);
                        if (chooser == null)
                            return true;
                        // the chooser reads the folder in the background: the pick shows once it has
                        if (chooser.Filename != file && ++tries < 50)
                        {
                            chooser.SetFilename(file);
                            return true;
                        }
                        chooser.ActionArea.Children.OfType<Gtk.Button>().Single(b => b.Label == "Oткрыть").Click();
                        return false;
                    });
                    click.Invoke(field, new object[] { null, null });

                    Assert.Equal(file, field.Text);
                }
            }
            finally
            {
                Allabex.Core.ApplicationContext.Current = previous;
                Directory.Delete(dir, true);
            }
        }
    }
}
