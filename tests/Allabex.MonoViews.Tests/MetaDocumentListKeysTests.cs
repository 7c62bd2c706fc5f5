/*
 * Builds a two-row document list from an in-memory data set, shows it in a real GTK window, makes
 * the second row active and sends a Return key press into the window so it reaches the focused
 * tree view the way GDK routes it. The DocumentOpen handler records the active link at the moment
 * the event fires, so the test checks both that Enter opens a document and that it is the active
 * row's. The three helpers reach a control's private GTK widget by reflection, walk the control
 * tree and search the widget tree.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Controls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.Views.ViewStates;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 072's document list driven from the keyboard.
    public class MetaDocumentListKeysTests
    {
        // Enter on a list row opens the document of that row (064's grid never raised KeyPress for Enter: its tree
        // view takes the key to activate the row, so the list's Enter handler never ran).
        [Fact]
        public void DocumentListOpensTheActiveRowOnEnter()
        {
            // GTK has to be initialised before any widget is created.
            Application.Init();
            var rows = new DataTable("LIST");
            rows.Columns.Add("LINK", typeof(int));
            rows.Columns.Add("NAME", typeof(string));
            rows.Columns.Add("CHECKED", typeof(int));
            rows.Rows.Add(11, "Счёт 1", 0);
            rows.Rows.Add(12, "Счёт 2", 0);
            var data = new DataSet();
            data.Tables.Add(rows);
            // CloseCode names LINK, and the expected "12" is the LINK value of the second row, so
            // the opened link is read from that column.
            var outcomeInfo = new DocumentListOutcomeInfo
            {
                Outcome = new DocumentListOutcome { Data = data },
                DocumentSchema = new DocumentSchemaOutcome2 { Title = "Счета" },
                DocumentSettings = new DocumentSettingsOutcome { CloseCode = "LINK" },
            };
            var view = new DocumentListView { OutcomeInfo = outcomeInfo };
            var opened = new List<string>();
            var window = new Gtk.Window("list") { DefaultWidth = 500, DefaultHeight = 300 };
            try
            {
                view.Draw(new DocumentListViewState { Title = "Мои счета" });
                // The handler reads ActiveLink when the event fires, not when it is subscribed.
                view.DocumentOpen += (s, e) => opened.Add(outcomeInfo.ActiveLink.Link);
                window.Add(Bin(view));
                window.ShowAll();
                // Single throws if the view holds no detailized grid or more than one.
                var grid = Flatten(view).OfType<KSDetailizedGrid>().Single().MonoGrid;
                // Rows[1] is the row with LINK 12.
                grid.ActiveRow = grid.Rows[1];
                var tree = Find<Gtk.TreeView>(Bin(grid));
                // Without focus on the tree, the window would not pass the key press down to it.
                tree.GrabFocus();
                var ev = (Gdk.EventKey)Gdk.EventHelper.New(Gdk.EventType.KeyPress);
                Marshal.WriteIntPtr(ev.Handle, 8, tree.GdkWindow.Handle); // GdkEventKey.window (the event is not freed)
                Marshal.WriteInt32(ev.Handle, 28, (int)Gdk.Key.Return); // GdkEventKey.keyval
                window.ProcessEvent(ev); // as GDK delivers it: to the focused tree, then up its parents

                // Exactly one opening is expected: none, or a second one from a duplicate handler,
                // fails the test.
                Assert.Equal(new[] { "12" }, opened);
            }
            finally
            {
                window.Destroy();
            }
        }

        /// <summary>
        /// The field is declared on MonoControl itself, so this works for any subclass passed in.
        /// </summary>
        private static Gtk.Widget Bin(MonoControl control)
        {
            return (Gtk.Widget)typeof(MonoControl).GetField("Bin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
        }

        /// <summary>
        /// Pre-order and depth-first: the control comes first, then each child's subtree in turn.
        /// </summary>
        private static IEnumerable<MonoControl> Flatten(MonoControl control)
        {
            return new[] { control }.Concat(control.Controls.Cast<MonoControl>().SelectMany(Flatten));
        }

        private static T Find<T>(Gtk.Widget widget) where T : Gtk.Widget
        {
            // Returns the first match in depth-first child order, or null when no widget of that
            // type is found.
            return widget as T ?? (widget as Gtk.Container)?.Children.Select(Find<T>).FirstOrDefault(w => w != null);
        }
    }
}
