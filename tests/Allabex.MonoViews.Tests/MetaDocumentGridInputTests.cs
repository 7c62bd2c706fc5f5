using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Allabex.Core;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;

namespace Allabex.MonoViews.Tests
{
    // 072's document form grid (KSGrid2 over 064's grid) driven as a user does it.
    public class MetaDocumentGridInputTests
    {
        private class TestContext : ApplicationContext
        {
        }

        // A cell typed into and closed with Return gets the text (064 read the entry after destroying it: empty;
        // and a cell put into edit mode by code failed on the sort model's iter and an unset active cell); ticking
        // an unticked box ticks it (064 flipped the state of the cell drawn last); a header click sorts (its
        // negative sort id was refused); a row chosen is the view's current row; a deleted row leaves the grid
        // (064 dropped only detached rows, not a loaded row deleted).
        [Fact]
        public void DocumentGridTakesEditsTicksSortsSelectsAndDeletes()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var rows = data.Tables.Add("ROWS");
            rows.Columns.Add("LINK", typeof(int));
            rows.Columns.Add("NAME", typeof(string));
            rows.Columns.Add("CHK", typeof(int));
            rows.Rows.Add(1, "b", 1);
            rows.Rows.Add(2, "c", 0);
            rows.Rows.Add(3, "a", 0);
            data.AcceptChanges();
            var aliases = new ObjectAliases();
            aliases.Aliases.Add(new ObjectAliases.Alias { Order = 1, Name = "ROWS" });
            var schema = new DocumentSchemaOutcome2 { ControlSchemas = new ControlSchemasDictionary
            {
                { "g", new ControlSchema2 { ObjectCode = "g", Type = ControlType.Grid, TableName = "ROWS", TableOrder = 1, ColumnName = "", KeyColumnName = "" } },
                { "link", new ControlSchema2 { ObjectCode = "link", Type = ControlType.MapSimple, TableName = "ROWS", ColumnName = "LINK", Title = "N" } },
                { "name", new ControlSchema2 { ObjectCode = "name", Type = ControlType.MapSimple, TableName = "ROWS", ColumnName = "NAME", Title = "Имя" } },
                { "chk", new ControlSchema2 { ObjectCode = "chk", Type = ControlType.MapBool, TableName = "ROWS", ColumnName = "CHK", Title = "Отм" } },
            } };
            schema.ControlSchemas["g"].DocumentSchema = schema; // as the server sends it
            var outcomeInfo = new DocumentEditOutcomeInfo
            {
                Outcome = new DocumentEditOutcome { Data = data },
                DocumentSchema = schema,
                DocumentSettings = new DocumentSettingsOutcome { ObjectAliases = aliases, CloseCode = "LINK" },
            };
            var view = new DocumentEditView { OutcomeInfo = outcomeInfo };
            outcomeInfo.View = view;
            var errors = new List<string>();
            // an error inside a GTK handler shows a modal dialog: noted and closed, so the test cannot hang
            var watch = GLib.Timeout.Add(200, () =>
            {
                foreach (var dialog in Gtk.Window.ListToplevels().OfType<Gtk.MessageDialog>().Where(w => w.Visible))
                {
                    errors.Add(dialog.Text);
                    dialog.Respond(Gtk.ResponseType.Ok);
                }
                return true;
            });
            var window = new Gtk.Window("grid") { DefaultWidth = 500, DefaultHeight = 300 };
            try
            {
                view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
                var ksGrid = (KSGrid2)view.GetControlByCode("g");
                var grid = ksGrid.MonoGrid;
                window.Add((Gtk.Widget)typeof(MonoControl).GetField("Bin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view));
                window.ShowAll();
                Pump();
                var tree = Get<Gtk.TreeView>(grid, "TreeView");
                var name = grid.Columns["NAME"];

                grid.ActivateCell(grid.Rows[0].Cells[name], true);
                Pump();
                var entry = Find<Gtk.Entry>(tree);
                entry.Text = "bb";
                Press(entry, Gdk.Key.Return);
                var check = Get<Gtk.TreeViewColumn>(grid.Columns["CHK"], "TreeViewColumn");
                var toggle = (Gtk.CellRendererToggle)check.CellRenderers[0];
                foreach (var path in new[] { "2", "1" })
                {
                    var area = tree.GetCellArea(new Gtk.TreePath(path), check);
                    toggle.Activate(null, tree, path, area, area, 0);
                    Pump();
                }
                Get<Gtk.TreeViewColumn>(name, "TreeViewColumn").Click();
                Pump();
                var shown = new List<string>();
                Gtk.TreeIter iter;
                for (var ok = tree.Model.GetIterFirst(out iter); ok; ok = tree.Model.IterNext(ref iter))
                    shown.Add(((MonoGridRow)tree.Model.GetValue(iter, 0)).Cells[name].Text);
                tree.SetCursor(new Gtk.TreePath("0"), Get<Gtk.TreeViewColumn>(name, "TreeViewColumn"), false);
                Pump();
                var written = rows.Rows.Cast<DataRow>().Select(r => r["NAME"] + ":" + r["CHK"]).ToArray();
                var current = ksGrid.ActiveRowIndex;
                rows.Rows[current].Delete();
                Pump();

                Assert.Equal(new[] { "bb:1", "c:1", "a:1" }, written);
                Assert.Equal(new[] { "c", "bb", "a" }, shown); // the first click sorts descending
                Assert.Equal(1, current);
                Assert.Equal(new[] { "bb", "a" }, grid.Rows.Cast<MonoGridRow>().Where(r => r.IsDataRow).Select(r => r.Cells[name].Text));
                Assert.Empty(errors);
            }
            finally
            {
                GLib.Source.Remove(watch);
                window.Destroy();
            }
        }

        private static void Pump()
        {
            for (var i = 0; i < 200 && Gtk.Application.EventsPending(); i++)
                Gtk.Application.RunIteration(false);
        }

        // A key press as GDK delivers it to the focused widget's window.
        private static void Press(Gtk.Widget widget, Gdk.Key key)
        {
            var ev = (Gdk.EventKey)Gdk.EventHelper.New(Gdk.EventType.KeyPress);
            Marshal.WriteIntPtr(ev.Handle, 8, widget.GdkWindow.Handle); // GdkEventKey.window (the event is not freed)
            Marshal.WriteInt32(ev.Handle, 28, (int)key); // GdkEventKey.keyval
            widget.ProcessEvent(ev);
        }

        private static T Get<T>(object owner, string name)
        {
            var flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
            var property = owner.GetType().GetProperty(name, flags);
            return (T)(property != null ? property.GetValue(owner) : owner.GetType().GetField(name, flags).GetValue(owner));
        }

        private static T Find<T>(Gtk.Widget widget) where T : Gtk.Widget
        {
            if (widget is T) return (T)widget;
            var container = widget as Gtk.Container;
            return container == null ? null : container.Children.Select(Find<T>).FirstOrDefault(w => w != null);
        }
    }
}
