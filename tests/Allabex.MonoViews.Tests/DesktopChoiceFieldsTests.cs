/*
 * Builds a DocumentEditView over one HEAD row whose choice field "f" edits column F, with options
 * Alpha and Beta and Beta stored, next to a text field "t". The tests then look at the real Gtk
 * widgets behind each control, which they reach through the private Bin field of MonoControl. The
 * combo test puts the form in a shown window and runs the Gtk loop, because writing the pick
 * depends on focus moving to another field.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Allabex.Core;
using Allabex.Core.Collections;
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
    // 072's document form with choice fields that have no key column (the column holds the chosen text).
    public class DesktopChoiceFieldsTests
    {
        /// <summary>
        /// Used only when ApplicationContext.Current is null, so a context set by an earlier test
        /// is kept.
        /// </summary>
        private class TestContext : ApplicationContext
        {
        }

        // The option set shows the stored choice (064's option set took a text without checking its item).
        [Fact]
        public void OptionSetWithoutKeyColumnShowsTheStoredChoice()
        {
            var view = Form(ControlType.OptionSet, out _);

            // The radio buttons come back in the order of the options, Alpha then Beta, so the
            // stored Beta makes only the second one active.
            Assert.Equal(new[] { false, true }, Widgets<Gtk.RadioButton>(view, "f").Select(r => r.Active).ToArray());
        }

        // A list-only combo's pick is written once the focus leaves it (064's list combo never took the focus, so it
        // never left it and the pick was lost).
        [Fact]
        public void ListComboPickIsWrittenWhenLeft()
        {
            var view = Form(ControlType.ComboBox, out var head);
            var window = new Gtk.Window("form");
            try
            {
                // The form's widget must sit in a shown toplevel window before it can take or lose
                // focus.
                window.Add((Gtk.Widget)typeof(MonoControl).GetField("Bin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view));
                window.ShowAll();
                Pump();
                var combo = (KSComboEditor2)view.GetControlByCode("f");
                // Dropping the list down and picking index 0 selects Alpha in place of the stored
                // Beta.
                combo.DropDown();
                combo.SelectedIndex = 0;
                Pump();
                // Focusing the entry of "t" takes the focus away from the combo, which is when the
                // pick has to be written.
                Widgets<Gtk.Entry>(view, "t")[0].GrabFocus();
                Pump();
            }
            finally
            {
                // Destroys any popup the drop-down left open, so it does not stay visible for
                // later tests.
                foreach (var popup in Gtk.Window.ListToplevels().Where(w => w.Type == Gtk.WindowType.Popup && w.Visible))
                    popup.Destroy();
                window.Destroy();
            }

            // Checked after the window is destroyed: the row already holds the pick.
            Assert.Equal("Alpha", head.Rows[0]["F"]);
        }

        private static DocumentEditView Form(ControlType type, out DataTable head)
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            head = data.Tables.Add("HEAD");
            head.Columns.Add("F", typeof(string));
            head.Columns.Add("T", typeof(string));
            head.Rows.Add("Beta", "");
            // The loaded row is committed, so edits made later in the form show up as changes to
            // it.
            data.AcceptChanges();
            var controls = new ControlSchemasDictionary
            {
                { "f", new ControlSchema2 { ObjectCode = "f", Type = type, TableName = "HEAD", ColumnName = "F", ComboValues = new SerializableDictionary<string, string> { { "Alpha", "1" }, { "Beta", "2" } } } },
                { "t", new ControlSchema2 { ObjectCode = "t", Type = ControlType.TextBoxEdit, TableName = "HEAD", ColumnName = "T" } },
            };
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

        /// <summary>
        /// Runs Gtk iterations until no events are pending, so realize, focus and signal handlers
        /// finish before the next step.
        /// </summary>
        private static void Pump()
        {
            while (Gtk.Application.EventsPending())
                Gtk.Application.RunIteration();
        }

        private static List<T> Widgets<T>(DocumentEditView view, string code) where T : Gtk.Widget
        {
            // The cast fails if a control's Bin is not a container.
            var bin = (Gtk.Container)typeof(MonoControl).GetField("Bin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view.GetControlByCode(code));
            return All<T>(bin);
        }

        /// <summary>
        /// Depth-first: a child that is both a T and a container is added and also searched.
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
