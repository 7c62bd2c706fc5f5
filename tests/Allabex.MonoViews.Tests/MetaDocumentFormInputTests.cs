/*
 * Builds a one-row document and a schema with one control of each kind under test, then draws the
 * edit form without a window. It then acts on the GTK widgets behind the controls: it sets entry
 * text, changes the combo index, moves focus, activates a radio button and clicks the form button.
 * The radio states are read before any input, so the stored choice is checked as drawn. The final
 * assertion reads every written column from the row in one array, so a single mismatch shows the
 * whole row. Widgets and All find GTK widgets inside a control's non-public Bin by recursive
 * search, and Pump delivers pending events so that focus changes reach the controls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;

namespace Allabex.MonoViews.Tests
{
    // 072's document form driven as a user does: typing into the GTK entries, picking, clicking, leaving a field.
    public class MetaDocumentFormInputTests
    {
        /// <summary>
        /// An empty subclass that gives the test a context to install when none is set yet.
        /// </summary>
        private class TestContext : ApplicationContext
        {
        }

        // Leaving a field validates it (064 raised no Enter/Leave/Validating/Validated): the combo's pick reaches both its
        // columns (the text's write read the old key back first), the time typed is written as hours.minutes, and
        // entering the time field no longer fails. The option set shows the stored choice and a clicked one is written
        // (its radio buttons and list were not joined). Typed text reaches the masked field (it had no entry) and the
        // numeric field (its entry's text never became the value); a form button raises the form's call (its click
        // never reached OnClick).
        [Fact]
        public void DocumentFormFieldsTakeWhatIsTypedPickedAndClicked()
        {
            Application.Init();
            // Keeps a context that is already installed and creates one only when Current is null.
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var head = data.Tables.Add("HEAD");
            // The text columns are strings. SUM and TM are decimal, and TM holds a time as
            // hours.minutes, so 10.30 stands for 10:30.
            foreach (var column in new[] { "CODE", "KIND", "KIND_ID", "OPT", "OPT_ID", "REL" })
                head.Columns.Add(column, typeof(string));
            head.Columns.Add("SUM", typeof(decimal));
            head.Columns.Add("TM", typeof(decimal));
            // Values follow the column order CODE, KIND, KIND_ID, OPT, OPT_ID, REL, SUM, TM. Both
            // the combo and the option set start on Beta with key 2.
            head.Rows.Add("12345", "Beta", "2", "Beta", "2", "rel", 12.5m, 10.30m);
            data.AcceptChanges();
            // Display text maps to key (Alpha to 1, Beta to 2). A pick writes the text to
            // ColumnName and the key to KeyColumnName, as the expected KIND/KIND_ID and OPT/OPT_ID
            // pairs show.
            var values = new SerializableDictionary<string, string> { { "Alpha", "1" }, { "Beta", "2" } };
            var schemas = new[]
            {
                new ControlSchema2 { ObjectCode = "code", Type = ControlType.MaskedTextBox, TableName = "HEAD", ColumnName = "CODE" },
                new ControlSchema2 { ObjectCode = "sum", Type = ControlType.NumericUpDown, TableName = "HEAD", ColumnName = "SUM" },
                new ControlSchema2 { ObjectCode = "kind", Type = ControlType.ComboBox, TableName = "HEAD", ColumnName = "KIND", KeyColumnName = "KIND_ID", ComboValues = values },
                new ControlSchema2 { ObjectCode = "opt", Type = ControlType.OptionSet, TableName = "HEAD", ColumnName = "OPT", KeyColumnName = "OPT_ID", ComboValues = values },
                new ControlSchema2 { ObjectCode = "tm", Type = ControlType.TimeEditor, TableName = "HEAD", ColumnName = "TM" },
                new ControlSchema2 { ObjectCode = "rel", Type = ControlType.RelationTextBox, TableName = "HEAD", ColumnName = "REL" },
                new ControlSchema2
                {
                    ObjectCode = "btn", Type = ControlType.Button, TableName = "HEAD", Title = "Go",
                    ControlDictionaryMethod = new Functions { Items = new[] { MacroFunctionsManager2.PrepareFunction("go", new Dictionary<string, object>()) } },
                },
            };
            // Keyed by ObjectCode, the same code that GetControlByCode is given below.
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
            var calls = new List<string>();
            ((KSButton2)view.GetControlByCode("btn")).DictionaryCallEvent += (sender, e) => calls.Add(e.ControlSchema.ObjectCode);
            // The expected drawn state is false then true, so the second radio button stands for
            // Beta, the stored choice, and the first for Alpha.
            var radios = Widgets<Gtk.RadioButton>(view, "opt");
            var shownChoice = radios.Select(r => r.Active).ToArray();

            // Only the first entry inside each control's Bin is used.
            Widgets<Gtk.Entry>(view, "code")[0].Text = "777";
            Widgets<Gtk.Entry>(view, "sum")[0].Text = "33.5";
            ((KSComboEditor2)view.GetControlByCode("kind")).SelectedIndex = 0;
            // Focusing the combo's entry and then moving focus to the time field makes the combo
            // lose focus, which is when its pick is expected to reach KIND and KIND_ID.
            Widgets<Gtk.Entry>(view, "kind")[0].GrabFocus();
            var time = Widgets<Gtk.Entry>(view, "tm")[0];
            time.GrabFocus();
            Pump();
            // The text is set while the time entry has focus. The next focus move, to rel, makes
            // it leave, and the value is written as 11.45 for 11:45.
            time.Text = "11:45";
            Widgets<Gtk.Entry>(view, "rel")[0].GrabFocus();
            Pump();
            // Activating the first radio button picks Alpha, so OPT and OPT_ID become "Alpha" and
            // "1".
            radios[0].Active = true;
            ((KSButton2)view.GetControlByCode("btn")).PerformClick();

            Assert.Equal(new[] { false, true }, shownChoice);
            // SUM is expected as the decimal 33.5m and TM as 11.45m; the other five values are
            // strings taken from the inputs above.
            Assert.Equal(new object[] { "777", "Alpha", "1", "Alpha", "1", 33.5m, 11.45m },
                new[] { "CODE", "KIND", "KIND_ID", "OPT", "OPT_ID", "SUM", "TM" }.Select(c => head.Rows[0][c]).ToArray());
            // Exactly one call, raised by the button click and carrying the button's object code.
            Assert.Equal(new[] { "btn" }, calls);
        }

        private static void Pump()
        {
            // Has no iteration cap; it loops until no event is pending.
            while (Gtk.Application.EventsPending())
                Gtk.Application.RunIteration();
        }

        private static List<T> Widgets<T>(DocumentEditView view, string code) where T : Gtk.Widget
        {
            // Reads MonoControl's non-public Bin field by reflection and casts it to a container
            // so that it can be searched.
            var bin = (Gtk.Container)typeof(MonoControl).GetField("Bin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view.GetControlByCode(code));
            return All<T>(bin);
        }

        /// <summary>
        /// Depth-first with each parent before its descendants, so a control's outermost matching
        /// widget comes first. A matching widget that is also a container is still searched.
        /// </summary>
        private static List<T> All<T>(Gtk.Container container) where T : Gtk.Widget
        {
            var found = new List<T>();
            foreach (var child in container.Children)
            {
                if (child is T)
                    found.Add((T)child);
                if (child is Gtk.Container)
                    found.AddRange(All<T>((Gtk.Container)child));
            }
            return found;
        }
    }
}
