/*
 * Drives three views through real GTK widgets and synthetic mouse events rather than view methods:
 * the template rename dialog, the import dialog with its file chooser, and a document form's
 * period editor. A repeating GLib timer answers any visible message dialog and records its text.
 * An error in a handler therefore cannot block the test, and the final check expects no such text.
 * Helpers read private fields by walking the class hierarchy, find the GTK widget inside a
 * MonoControl, hand-build button events and spin the main loop. Finally removes the timer, pops
 * the menu down, closes the views and deletes the temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Allabex.Budget.DomainControllers.Models.EOD;
using Allabex.Budget.MonoViews.UI;
using Allabex.Budget.MonoViews.UI.EOD;
using Allabex.Budget.Views;
using Allabex.Budget.Views.ViewStates;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Menu;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.Views;
using Allabex.Meta.DomainModels.BusinessPeriodModel;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;

namespace Allabex.MonoViews.Tests
{
    // 062's and 072's views no other test works as a user does.
    public class TemplateRenameImportAndPeriodTests
    {
        private class TestContext : Allabex.Core.ApplicationContext
        {
        }

        // A template renamed is taken on OK; the import dialog starts on the file picked with the list
        // ticked (064's button took no focus when pressed, so the box left was never validated and its
        // tick never reached the view); a month picked in a document form's period menu writes the
        // month's first and last days (064's submenu made its items buttons, which the month's handler
        // refused as menu items).
        [Fact]
        public void RenameImportAndPeriodPickTakeWhatTheUserGives()
        {
            Application.Init();
            Allabex.Core.ApplicationContext.Current = Allabex.Core.ApplicationContext.Current ?? new TestContext();
            // Registers the views of the assembly holding CheckDocILView, so ResolveView can find
            // the rename view by its interface.
            ViewProvider.RegisterViews(typeof(CheckDocILView).Assembly);
            var errors = new List<string>();
            // an error inside a GTK handler shows a modal dialog: noted and closed, so the test cannot hang
            var watch = GLib.Timeout.Add(200, () =>
            {
                foreach (var dialog in Gtk.Window.ListToplevels().OfType<Gtk.MessageDialog>().Where(w => w.Visible))
                {
                    errors.Add(dialog.Text);
                    dialog.Respond(Gtk.ResponseType.Ok);
                }
                // Returning true keeps the watcher running for the whole test; finally removes it
                // by its id.
                return true;
            });
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The folder holds a single file matching the import filter "*.xml", the one the
            // chooser is later told to pick.
            var file = Path.Combine(dir, "v1.xml");
            File.WriteAllText(file, "<a/>");
            // A plain window to host the document form, so its widgets get mapped and can take
            // mouse events.
            var window = new Gtk.Window("form") { DefaultWidth = 500, DefaultHeight = 300 };
            var rename = (DocumentTemplateRenameView)ViewProvider.ResolveView<IDocumentTemplateRenameView>();
            var import = new ImportDocumentView { OutcomeInfo = new ImportDocumentModel { Title = "Импорт", InputDir = dir, FileFilter = "*.xml", AllowSelectFiles = true } };
            Gtk.Menu menu = null;
            try
            {
                // DisableButton starts with OK disabled; typing a new name is expected to enable
                // it.
                var state = new DocumentTemplateRenameViewState { TemplateName = "Шаблон", DisableButton = true };
                rename.Draw(state);
                rename.Show();
                var ok = (MonoButton)Field(rename, "utbOK");
                var okBefore = ok.Enabled;
                // Types into the GTK entry itself, so the editor's own change handling runs as it
                // does for a user.
                Find<Gtk.Entry>(Bin((MonoControl)Field(rename, "uteTemplateName"))).Text = "Шаблон 2";
                var okAfter = ok.Enabled;
                Click(ok);

                import.Draw(null);
                import.Show();
                // Lets the import dialog finish showing before its controls are used.
                Pump();
                var started = new List<string>();
                import.ImportStart += (s, e) => started.Add(string.Join(",", e.FileNames.Select(Path.GetFileName)) + ":" + e.ShowList);
                var check = Find<Gtk.CheckButton>(Bin((MonoControl)Field(import, "checkBoxShowList")));
                // Focus first, then click, so the box holds focus when Import is pressed and has
                // to give it up.
                check.GrabFocus();
                check.Click();
                // Scheduled before the Import click, which is expected to open the chooser, and
                // retried every 200 ms until one is visible.
                GLib.Timeout.Add(200, () =>
                {
                    var chooser = Gtk.Window.ListToplevels().OfType<Gtk.FileChooserDialog>().FirstOrDefault(w => w.Visible);
                    // SetFilename can fail or not stick before the dialog has loaded the folder,
                    // so the callback retries until Filename reads back the same path.
                    if (chooser == null || !chooser.SetFilename(file) || chooser.Filename != file)
                        return true;
                    chooser.Respond(Gtk.ResponseType.Ok);
                    return false;
                });
                Click((MonoButton)Field(import, "buttonImport"));

                // Fixes the business date, so the period the menu produces does not depend on when
                // the test runs.
                BusinessPeriod.CurrentDate = new DateTime(2026, 5, 14);
                var data = new DataSet();
                var head = data.Tables.Add("HEAD");
                head.Columns.Add("BEG", typeof(DateTime));
                head.Columns.Add("END", typeof(DateTime));
                // Both fields start at 1 January, so a change to 1 and 31 May can only come from
                // the menu pick.
                head.Rows.Add(new DateTime(2026, 1, 1), new DateTime(2026, 1, 1));
                var period = new ControlSchema2 { ObjectCode = "per", Type = ControlType.PeriodEditor, TableName = "HEAD", ColumnName = "" };
                // Names the begin and end columns of HEAD that the period editor writes.
                period.Attributes["fields"] = "BEG,END";
                var view = new DocumentEditView
                {
                    OutcomeInfo = new DocumentEditOutcomeInfo
                    {
                        Outcome = new DocumentEditOutcome { Data = data },
                        DocumentSchema = new DocumentSchemaOutcome2 { ControlSchemas = new ControlSchemasDictionary { { "per", period } } },
                        DocumentSettings = new DocumentSettingsOutcome(),
                    },
                };
                view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
                window.Add(Bin(view));
                window.ShowAll();
                Pump();
                var edit = (KSPeriodEdit)view.GetControlByCode("per");
                // The editor's button opens its context menu, whose items are then reached through
                // the private field.
                Click((MonoButton)Field(edit, "button"));
                // Item 8 is the months entry and item 4 of its submenu is the fifth month; the
                // expected 1–31 May confirms it.
                var months = (MonoToolStripMenuItem)((MonoContextMenuStrip)Field(edit, "contextMenuStrip")).Items[8];
                // GtkMenuItem is not public, so reflection fetches the GTK item behind each menu
                // entry.
                var gtkItem = typeof(MonoToolStripItem).GetProperty("GtkMenuItem", BindingFlags.NonPublic | BindingFlags.Instance);
                var monthsItem = (Gtk.MenuItem)gtkItem.GetValue(months);
                menu = (Gtk.Menu)monthsItem.Parent;
                menu.SelectItem(monthsItem); // the pointer on «Месяцы» opens its submenu
                var may = (Gtk.Widget)gtkItem.GetValue(months.DropDownItems[4]);
                // Waits up to 50 × 20 ms = 1 s for the submenu item to be mapped, pumping events
                // each time, since an unmapped widget has no GdkWindow to address.
                for (var i = 0; i < 50 && !may.IsMapped; i++)
                {
                    System.Threading.Thread.Sleep(20);
                    Pump();
                }
                // Only a release is sent, since a GTK menu item activates on button release.
                Mouse(may, Gdk.EventType.ButtonRelease);
                Pump();

                Assert.False(okBefore);
                Assert.True(okAfter);
                Assert.Equal("Шаблон 2", state.TemplateName);
                Assert.True(state.DialogResult);
                Assert.Equal(new[] { "v1.xml:True" }, started);
                // May 2026 has 31 days, so the row becomes 1 May and 31 May.
                Assert.Equal(new object[] { new DateTime(2026, 5, 1), new DateTime(2026, 5, 31) }, head.Rows[0].ItemArray);
                Assert.Empty(errors);
            }
            finally
            {
                GLib.Source.Remove(watch);
                // Null-conditional because the menu is only known once the test got as far as
                // opening it.
                menu?.Popdown();
                rename.Close();
                import.Close();
                window.Destroy();
                Directory.Delete(dir, true);
            }
        }

        private static void Pump()
        {
            // Runs at most 200 pending iterations without blocking, so a source that keeps queuing
            // events cannot keep it looping.
            for (var i = 0; i < 200 && Gtk.Application.EventsPending(); i++)
                Gtk.Application.RunIteration(false);
        }

        // A mouse click as GDK delivers it: the press, the main loop, the release.
        private static void Click(MonoButton button)
        {
            // The press and release go to the ButtonWidget found inside the control's GTK tree,
            // not to the wrapper.
            var widget = Find<ButtonWidget>(Bin(button));
            Mouse(widget, Gdk.EventType.ButtonPress);
            Pump();
            Mouse(widget, Gdk.EventType.ButtonRelease);
            Pump();
        }

        private static void Mouse(Gtk.Widget widget, Gdk.EventType type)
        {
            // Only the target window and the button number are written; every other field keeps
            // what EventHelper.New set.
            var ev = (Gdk.EventButton)Gdk.EventHelper.New(type);
            Marshal.WriteIntPtr(ev.Handle, 8, widget.GdkWindow.Handle); // GdkEventButton.window (the event is not freed)
            // Button 1 is the primary mouse button.
            Marshal.WriteInt32(ev.Handle, 52, 1); // GdkEventButton.button
            // Delivers the event straight to the widget without going through the display server.
            widget.ProcessEvent(ev);
        }

        private static object Field(object owner, string name)
        {
            // Walks from the runtime type up its bases, because GetField does not return private
            // fields declared on a base class.
            for (var type = owner.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                    return field.GetValue(owner);
            }
            throw new MissingFieldException(name);
        }

        private static Gtk.Widget Bin(MonoControl control)
        {
            // Bin is the GTK widget a MonoControl wraps; Find searches below it.
            return (Gtk.Widget)typeof(MonoControl).GetField("Bin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
        }

        private static T Find<T>(Gtk.Widget widget) where T : Gtk.Widget
        {
            // Depth-first: the widget itself if it is a T, otherwise the first match among a
            // container's children in order, or null when there is none.
            return widget as T ?? (widget as Gtk.Container)?.Children.Select(Find<T>).FirstOrDefault(w => w != null);
        }
    }
}
