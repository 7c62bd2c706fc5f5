/*
 * Drives a drawn document form through real GTK focus changes. A dictionary field and a numeric
 * field are placed in a top-level window, text is set on the dictionary field's entry, and focus
 * then moves to the numeric field so the form raises its dictionary call. The test's handler
 * stands in for the dictionary by writing a pick into the data row, and the assertions check both
 * what was asked and that the pick shows back in the entry. Pump delivers pending GTK events, and
 * Bin and Find reach the GTK widgets behind a MonoControl by reflection.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Allabex.Core;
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
    // 072's document form worked as a user does.
    public class MetaDictionaryFieldTests
    {
        /// <summary>
        /// An empty subclass that gives the test a context to install when none is set yet.
        /// </summary>
        private class TestContext : ApplicationContext
        {
        }

        // Text typed into a dictionary field asks the dictionary for it when the user leaves the field, and the pick
        // written into the document shows in the field (064's text editor passed typed text on past KSTextBox2's
        // OnTextChanged, so the field never saw it typed and leaving it asked nothing).
        [Fact]
        public void TypedDictionaryFieldAsksTheDictionaryOnLeaving()
        {
            Application.Init();
            // Keeps a context another test already installed and creates one only when Current is
            // null.
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var head = data.Tables.Add("HEAD");
            head.Columns.Add("ORG", typeof(string));
            head.Columns.Add("ORG_ID", typeof(string));
            head.Columns.Add("SUM", typeof(decimal));
            head.Rows.Add("Старая", "1", 5m);
            // Committing the starting row means the handler's writes to ORG and ORG_ID are the
            // row's only changes.
            data.AcceptChanges();
            // The org field has both a text column and a key column and carries a dictionary
            // method, which is what makes leaving it ask the dictionary; the sum field gives focus
            // somewhere else to go.
            var controls = new ControlSchemasDictionary
            {
                { "org", new ControlSchema2 { ObjectCode = "org", Type = ControlType.TextBoxEdit, TableName = "HEAD", ColumnName = "ORG", KeyColumnName = "ORG_ID",
                    ControlDictionaryMethod = new Functions { Items = new[] { MacroFunctionsManager2.PrepareFunction("orgs", new Dictionary<string, object>()) } } } },
                { "sum", new ControlSchema2 { ObjectCode = "sum", Type = ControlType.NumericUpDown, TableName = "HEAD", ColumnName = "SUM" } },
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
            var asked = new List<string>();
            // The view is put in a real window only so that its entries can take and lose focus;
            // finally destroys the window even when an assertion fails.
            var window = new Gtk.Window("form") { DefaultWidth = 500, DefaultHeight = 300 };
            try
            {
                view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
                // Attached after Draw. Each call is recorded as the object code and the text the
                // field passed, so leaving after typing should give exactly "org:Ром".
                view.DictionaryCallEvent += (s, e) =>
                {
                    asked.Add(e.ControlSchema.ObjectCode + ":" + e.ControlText);
                    head.Rows[0]["ORG"] = "Ромашка"; // the pick, as the dictionary's presenter writes it
                    head.Rows[0]["ORG_ID"] = "2";
                };
                window.Add(Bin(view));
                window.ShowAll();
                var box = (KSTextBox2)view.GetControlByCode("org");
                var entry = Find<Gtk.Entry>(Bin(box));
                // Focus is given and events are pumped before the text is set, so the field holds
                // focus while it is typed into, as it does for a user.
                entry.GrabFocus();
                Pump();
                entry.Text = "Ром";
                // Moving focus to the sum field's entry makes the org field lose focus. The pump
                // after it delivers that change, and that is when the dictionary is asked.
                Find<Gtk.Entry>(Bin((MonoControl)view.GetControlByCode("sum"))).GrabFocus();
                Pump();

                Assert.Equal(new[] { "org:Ром" }, asked);
                // The entry shows the handler's pick rather than the typed "Ром", so the field
                // read the row again after the call.
                Assert.Equal("Ромашка", entry.Text);
                Assert.Equal("2", head.Rows[0]["ORG_ID"]);
            }
            finally
            {
                window.Destroy();
            }
        }

        private static void Pump()
        {
            // Runs at most 200 non-blocking iterations, so a loop that keeps queueing events
            // cannot hang the test; it stops early once nothing is pending.
            for (var i = 0; i < 200 && Gtk.Application.EventsPending(); i++)
                Gtk.Application.RunIteration(false);
        }

        private static Gtk.Widget Bin(MonoControl control)
        {
            // Bin is a non-public instance field of MonoControl that holds the GTK widget the
            // control wraps.
            return (Gtk.Widget)typeof(MonoControl).GetField("Bin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
        }

        private static T Find<T>(Gtk.Widget widget) where T : Gtk.Widget
        {
            // Depth-first. Returns the widget itself if it is a T, otherwise the first match among
            // a container's children in order, and null for a non-container that does not match.
            return widget as T ?? (widget as Gtk.Container)?.Children.Select(Find<T>).FirstOrDefault(w => w != null);
        }
    }
}
