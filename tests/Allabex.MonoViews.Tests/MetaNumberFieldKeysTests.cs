/*
 * Checks that Enter typed in a number field's entry reaches the field's lookup. A DocumentEditView
 * with two NumericUpDown fields is drawn and placed in a real Gtk.Window, so its widgets have GDK
 * windows. A raw key-press event for Return is built and handed to the window, which routes it to
 * the focused entry. A DictionaryCallEvent handler records each lookup as the control code plus
 * the call state, and the test expects exactly one, from qty.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Allabex.Core;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;

namespace Allabex.MonoViews.Tests
{
    // 072's document form driven from the keyboard.
    public class MetaNumberFieldKeysTests
    {
        private class TestContext : ApplicationContext
        {
        }

        // Enter typed in a number field with a lookup runs the lookup of that field (064's number editor raised no
        // KeyPress for keys typed in its entry: the entry took Enter, so the field's Enter handling never ran).
        [Fact]
        public void EnterInANumberFieldRunsItsLookup()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var head = data.Tables.Add("HEAD");
            head.Columns.Add("QTY", typeof(decimal));
            head.Columns.Add("PRICE", typeof(decimal));
            head.Rows.Add(1m, 2m);
            // The single HEAD row starts unchanged.
            data.AcceptChanges();
            // Only qty has a ControlDictionaryMethod (one empty function), which gives it a
            // lookup; price has none.
            var view = new DocumentEditView
            {
                OutcomeInfo = new DocumentEditOutcomeInfo
                {
                    Outcome = new DocumentEditOutcome { Data = data },
                    DocumentSchema = new DocumentSchemaOutcome2
                    {
                        ControlSchemas = new ControlSchemasDictionary
                        {
                            { "qty", new ControlSchema2 { ObjectCode = "qty", Type = ControlType.NumericUpDown, TableName = "HEAD", ColumnName = "QTY", ControlDictionaryMethod = new Functions { Items = new[] { new FunctionsFunction() } } } },
                            { "price", new ControlSchema2 { ObjectCode = "price", Type = ControlType.NumericUpDown, TableName = "HEAD", ColumnName = "PRICE" } },
                        },
                    },
                    DocumentSettings = new DocumentSettingsOutcome(),
                },
            };
            // A real toplevel window is needed so the entry is realized and can hold focus.
            var window = new Gtk.Window("form") { DefaultWidth = 500, DefaultHeight = 300 };
            try
            {
                view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
                window.Add(Bin(view));
                // ShowAll realizes the widgets, so qty.GdkWindow below is not null.
                window.ShowAll();
                // The Gtk.Entry nested inside the qty control's widget is the target that receives
                // the key.
                var qty = Find<Gtk.Entry>(Bin((MonoControl)view.GetControlByCode("qty")));
                var lookups = new List<string>();
                // Each lookup is recorded as "code state", e.g. "qty KeyDownEnter".
                view.DictionaryCallEvent += (o, e) => lookups.Add(e.ControlSchema.ObjectCode + " " + e.ControlStateInfo.State);
                // Focus decides which widget the window sends the key event to.
                qty.GrabFocus();
                var ev = (Gdk.EventKey)Gdk.EventHelper.New(Gdk.EventType.KeyPress);
                Marshal.WriteIntPtr(ev.Handle, 8, qty.GdkWindow.Handle); // GdkEventKey.window (the event is not freed)
                Marshal.WriteInt32(ev.Handle, 28, (int)Gdk.Key.Return); // GdkEventKey.keyval
                window.ProcessEvent(ev); // as GDK delivers it: to the focused entry, then up its parents

                // Exactly one lookup, from qty and with the Enter state, shows the entry passed
                // Enter on to the field.
                Assert.Equal(new[] { "qty KeyDownEnter" }, lookups);
            }
            finally
            {
                // Destroying the window in finally frees it even when the assert fails.
                window.Destroy();
            }
        }

        /// <summary>
        /// Reads the non-public Bin field of MonoControl, the Gtk widget that a control wraps.
        /// </summary>
        private static Gtk.Widget Bin(MonoControl control)
        {
            return (Gtk.Widget)typeof(MonoControl).GetField("Bin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
        }

        /// <summary>
        /// Depth-first search that returns the widget itself or its first matching descendant, or
        /// null when none matches.
        /// </summary>
        private static T Find<T>(Gtk.Widget widget) where T : Gtk.Widget
        {
            return widget as T ?? (widget as Gtk.Container)?.Children.Select(Find<T>).FirstOrDefault(w => w != null);
        }
    }
}
