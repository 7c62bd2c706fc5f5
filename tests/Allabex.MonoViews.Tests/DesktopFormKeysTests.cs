using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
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
    // 072's document form driven from the keyboard and the mouse.
    public class DesktopFormKeysTests
    {
        private class TestContext : ApplicationContext
        {
        }

        // Enter in the date field moves on to the next field, and Enter in an emptied masked field runs its lookup
        // (064's date and masked fields raised no key events for keys typed in their entries, and 064's
        // SelectNextControl, which the fields' Enter calls, moved nothing).
        [Fact]
        public void EnterMovesOnFromTheDateFieldAndRunsTheMaskedFieldsLookup()
        {
            var lookup = new Functions { Items = new[] { new FunctionsFunction() } };
            var view = Form(new ControlSchema2 { ObjectCode = "dat", Type = ControlType.DateTimeDate, TableName = "HEAD", ColumnName = "DAT", Location = new Point(0, 0) },
                new ControlSchema2 { ObjectCode = "m", Type = ControlType.MaskedTextBox, TableName = "HEAD", ColumnName = "M", Location = new Point(0, 30), ControlDictionaryMethod = lookup });
            var window = Show(view);
            try
            {
                var lookups = new List<string>();
                view.DictionaryCallEvent += (o, e) => lookups.Add(e.ControlSchema.ObjectCode + " " + e.ControlStateInfo.State);
                var date = Find<Gtk.Entry>(Bin((MonoControl)view.GetControlByCode("dat")));
                var masked = Find<Gtk.Entry>(Bin((MonoControl)view.GetControlByCode("m")));
                date.GrabFocus();
                Press(window, date, Gdk.Key.Return);
                var focused = window.Focus;
                masked.GrabFocus();
                Press(window, masked, Gdk.Key.Return);

                Assert.True(masked == focused, "the focus moved on to the masked field");
                Assert.Equal(new[] { "m " + ControlState.LOST_FOCUS }, lookups);
            }
            finally
            {
                window.Destroy();
            }
        }

        // A click on a label with a dictionary of its own asks the form for that dictionary (the link label's
        // DictionaryCallEvent, which the form listens to, was raised by nothing, and 064's controls were disabled
        // until set enabled, so the click was dropped).
        [Fact]
        public void ClickOnALinkLabelCallsItsDictionary()
        {
            var view = Form(new ControlSchema2 { ObjectCode = "lbl", Type = ControlType.Label, Title = "Счёт:", ControlLabelDictionaryMethod = new Functions { Items = new[] { new FunctionsFunction() } } });
            var window = Show(view);
            try
            {
                var calls = new List<string>();
                view.DictionaryCallEvent += (o, e) => calls.Add(e.ControlSchema.ObjectCode + " " + e.ControlStateInfo.State);
                var box = Find<Gtk.EventBox>(Bin((MonoControl)view.GetControlByCode("lbl")));
                var ev = (Gdk.EventButton)Gdk.EventHelper.New(Gdk.EventType.ButtonRelease);
                Marshal.WriteIntPtr(ev.Handle, 8, box.GdkWindow.Handle); // GdkEventButton.window (the event is not freed)
                Marshal.WriteInt32(ev.Handle, 52, 1); // GdkEventButton.button
                box.ProcessEvent(ev);

                Assert.Equal(new[] { "lbl " + ControlState.Information }, calls);
            }
            finally
            {
                window.Destroy();
            }
        }

        private static DocumentEditView Form(params ControlSchema2[] schemas)
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var head = data.Tables.Add("HEAD");
            head.Columns.Add("DAT", typeof(DateTime));
            head.Columns.Add("M", typeof(string));
            head.Rows.Add(new DateTime(2024, 3, 1), "");
            data.AcceptChanges();
            var controls = new ControlSchemasDictionary();
            foreach (var schema in schemas)
                controls.Add(schema.ObjectCode, schema);
            var view = new DocumentEditView
            {
                OutcomeInfo = new DocumentEditOutcomeInfo
                {
                    Outcome = new DocumentEditOutcome { Data = data },
                    DocumentSchema = new DocumentSchemaOutcome2 { ControlSchemas = controls },
                    DocumentSettings = new DocumentSettingsOutcome(),
                },
            };
            view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
            return view;
        }

        private static Gtk.Window Show(MonoControl view)
        {
            var window = new Gtk.Window("form") { DefaultWidth = 500, DefaultHeight = 300 };
            window.Add(Bin(view));
            window.ShowAll();
            return window;
        }

        private static void Press(Gtk.Window window, Gtk.Widget focused, Gdk.Key key)
        {
            var ev = (Gdk.EventKey)Gdk.EventHelper.New(Gdk.EventType.KeyPress);
            Marshal.WriteIntPtr(ev.Handle, 8, focused.GdkWindow.Handle); // GdkEventKey.window (the event is not freed)
            Marshal.WriteInt32(ev.Handle, 28, (int)key); // GdkEventKey.keyval
            window.ProcessEvent(ev); // as GDK delivers it: to the focused entry, then up its parents
        }

        private static Gtk.Widget Bin(MonoControl control)
        {
            return (Gtk.Widget)typeof(MonoControl).GetField("Bin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
        }

        private static T Find<T>(Gtk.Widget widget) where T : Gtk.Widget
        {
            return widget as T ?? (widget as Gtk.Container)?.Children.Select(Find<T>).FirstOrDefault(w => w != null);
        }
    }
}
