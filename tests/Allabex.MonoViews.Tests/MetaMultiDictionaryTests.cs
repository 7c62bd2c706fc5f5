/*
 * Drives a multi-select dictionary window with synthesized mouse events inside a real modal
 * dialog. Reflection helpers reach private fields, the grid's inner Gtk.TreeView and its columns.
 * Click builds raw GDK button events aimed at a cell's centre and feeds them to the tree. Because
 * ShowDialog blocks, the clicks run in a GLib timeout inside the dialog's loop. That callback
 * records the OK state and the status bar texts, then presses OK, so the asserts after ShowDialog
 * check what it saw and what the dialog returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.Views.ViewStates;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;

namespace Allabex.MonoViews.Tests
{
    // 072's dictionaries as a user works them in a real window.
    [Collection("start")]
    public class MetaMultiDictionaryTests
    {
        private class TestContext : ApplicationContext
        {
        }

        /// <summary>
        /// Walks up from the runtime type until a base type declares the private field; if no type
        /// has it, type becomes null and the next GetField call throws.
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

        /// <summary>
        /// Depth-first search that returns the widget itself or the first matching descendant, or
        /// null when none matches.
        /// </summary>
        private static T Find<T>(Gtk.Widget widget) where T : Gtk.Widget
        {
            return widget as T ?? (widget as Gtk.Container)?.Children.Select(Find<T>).FirstOrDefault(w => w != null);
        }

        // A mouse click (press and release) on the cell of the tree view's row and column.
        private static void Click(Gtk.TreeView tree, object row, Gtk.TreeViewColumn column, params Gdk.EventType[] types)
        {
            Gtk.TreePath path = null;
            // Returning true stops Foreach at the row whose first model value is the grid row; the
            // path is copied so it can be used after the callback.
            tree.Model.Foreach((model, p, iter) => (path = model.GetValue(iter, 0) == row ? p.Copy() : null) != null);
            // The cell's rectangle in tree coordinates; each event below targets its centre.
            var area = tree.GetCellArea(path, column);
            foreach (var type in types)
            {
                // Every listed event type becomes its own event, so a double-click is given as its
                // full press/release sequence.
                var ev = Gdk.EventHelper.New(type);
                Marshal.WriteIntPtr(ev.Handle, 8, tree.BinWindow.Handle); // GdkEventButton.window
                Marshal.Copy(new[] { area.X + area.Width / 2.0, area.Y + area.Height / 2.0 }, 0, ev.Handle + 24, 2); // x, y
                Marshal.WriteInt32(ev.Handle, 52, 1); // button
                Marshal.WriteIntPtr(ev.Handle, 56, Gdk.Display.Default.CorePointer.Handle); // device
                tree.ProcessEvent(ev);
            }
        }

        /// <summary>
        /// The column's Gtk.TreeViewColumn is a non-public property of MonoGridColumn, so
        /// reflection reads it by the grid's column key.
        /// </summary>
        private static Gtk.TreeViewColumn Column(Allabex.Core.MonoControls.Grid.MonoGridControl grid, string key)
        {
            return (Gtk.TreeViewColumn)typeof(Allabex.Core.MonoControls.Grid.MonoGridColumn).GetProperty("TreeViewColumn", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(grid.Columns[key]);
        }

        // A dictionary for choosing several records (at least one): the user ticks one row's box with the mouse and
        // double-clicks another; the status bar counts both, OK is enabled and gives both back (the box's column key
        // was never returned by 065's GridUtils.SetColumnProperties, and a tick never reached the view's count).
        [Fact]
        public void MultiDictionaryGivesBackTheRowsTickedWithTheMouse()
        {
            Gtk.Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var table = data.Tables.Add("CURRENCY");
            table.Columns.Add("LINK", typeof(int));
            table.Columns.Add("NAME", typeof(string));
            // The CHECKED column carries this caption; it is the column the test ticks.
            table.Columns.Add("CHECKED", typeof(int)).Caption = "~CHK_Отм";
            table.Rows.Add(1, "Рубль", 0);
            table.Rows.Add(2, "Доллар", 0);
            // The caller's arguments object; SelectedRecords is read from it after the dialog
            // closes.
            var arguments = new DictionaryArguments { ShowSelectForm = true };
            var view = new DictionaryView { OutcomeInfo = new DocumentSelectOutcomeInfo
            {
                Outcome = new RelationalOutcome { Data = data },
                OutcomeIdentifier = new DictionaryIdentifier("CURRENCY"),
                DocumentSchema = new DocumentSchemaOutcome2
                {
                    Title = "Валюты",
                    ControlSchemas = new ControlSchemasDictionary
                    {
                        { "name", new ControlSchema2 { ObjectCode = "name", Type = ControlType.TextBoxEdit, TableName = "CURRENCY", ColumnName = "NAME" } },
                    },
                },
                DocumentSettings = new DocumentSettingsOutcome { Title = "Валюты", OpenCode = "NAME", CloseCode = "LINK" },
                DataIsUpdatedFromServer = true,
            } };
            // Multi-limited selection with a select form; at least one record must be chosen, so
            // OK starts disabled.
            view.Draw(new MacrosViewState { DictionaryArguments = arguments, Selection = Selection.MultiLimited });
            var grid = view.KSCtrlGrid.MonoGrid;
            var ok = Field<MonoButton>(view, "ubOK");
            bool okBefore = true, okAfter = false;
            var panel = new List<string>();
            // ShowDialog below blocks, so the user's actions run in this timeout, 300 ms into the
            // dialog's own main loop.
            GLib.Timeout.Add(300, () =>
            {
                try
                {
                    // Draining pending events first lets the window realize before it is clicked.
                    while (Gtk.Application.EventsPending())
                        Gtk.Application.RunIteration();
                    okBefore = ok.Enabled;
                    var tree = Find<Gtk.TreeView>((Gtk.Widget)typeof(MonoControl).GetField("Bin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(grid));
                    var press = new[] { Gdk.EventType.ButtonPress, Gdk.EventType.ButtonRelease };
                    // A single press and release on row 1's CHECKED cell ticks its box.
                    Click(tree, grid.Rows[1], Column(grid, "CHECKED"), press);
                    // Press, release, press, two-button press, release on row 0's NAME cell: the
                    // sequence GDK gives for a double-click.
                    Click(tree, grid.Rows[0], Column(grid, "NAME"), press[0], press[1], press[0], Gdk.EventType.TwoButtonPress, press[1]);
                    okAfter = ok.Enabled;
                    // The panels' Text is read by reflection, and the list is kept for the
                    // "Отобрано: 2" check.
                    panel.AddRange(view.StatusBar.Panels.Cast<object>().Select(p => (string)p.GetType().GetProperty("Text").GetValue(p)));
                    ok.PerformClick();
                }
                finally
                {
                    // Closing in finally ends ShowDialog even when a step above throws, so the
                    // test cannot hang.
                    if (view.Visible)
                        view.Close();
                }
                // Returning false removes the timeout after its single run.
                return false;
            });
            var result = view.ShowDialog();

            Assert.False(okBefore);
            Assert.Contains("Отобрано: 2", panel);
            Assert.True(okAfter);
            Assert.Equal(MonoDialogResult.OK, result);
            // Records come back in table order, Рубль then Доллар, not in the order they were
            // chosen.
            Assert.Equal(new[] { "Рубль", "Доллар" }, arguments.SelectedRecords.Select(r => r["NAME"]));
        }

    }
}
