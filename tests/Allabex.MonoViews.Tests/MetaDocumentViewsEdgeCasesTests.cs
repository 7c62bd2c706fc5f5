/*
 * Tests the document edit form, the document list, the document filter and the procedure call
 * editor, each on a small table built in the test. Rows and RowsDocument build the two-row ROWS
 * table and wrap it in edit outcome info, which the edit-form tests then draw in a
 * DocumentEditView. Tests that build form controls first call Application.Init and make sure
 * ApplicationContext.Current is set. RowActivated and RowTaskRuns are static state shared by the
 * whole class, reached through the task registry. Non-public members (OnLoad, ugSearch, uteName0,
 * uteProcName) are reached by reflection, so renaming them breaks these tests at run time, not at
 * compile time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.Tasks;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.Views.ViewStates;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;

namespace Allabex.MonoViews.Tests
{
    // 072's document edit form, document list, document filter and procedure call editor.
    public class MetaDocumentViewsEdgeCasesTests
    {
        /// <summary>
        /// An empty context whose only use is to give ApplicationContext.Current a value; tests
        /// assign it only when Current is null, so a context set earlier is kept.
        /// </summary>
        private class TestContext : ApplicationContext
        {
        }

        /// <summary>
        /// Static so the task method can reach it without an instance; the row-task test sets it to
        /// 0 just before the row change, so runs during drawing, refreshing or other tests are not
        /// counted.
        /// </summary>
        public static int RowTaskRuns;

        /// <summary>
        /// The task name here must match the one passed to SubscribeToViewEvents in the row-task
        /// test; TaskProvider.RegisterTasks on this type is called before that subscription.
        /// </summary>
        [Task("Test.MetaDocumentViews.RowActivated")]
        public static void RowActivated()
        {
            // One increment per run, so after a single row change the count tells how many
            // subscriptions fired.
            RowTaskRuns++;
        }

        /// <summary>
        /// Puts the given table into a new DataSet, so the table must not already belong to another
        /// DataSet, which DataSet.Tables.Add rejects; attributes default to null, meaning the
        /// settings carry no document attributes.
        /// </summary>
        private static DocumentEditOutcomeInfo RowsDocument(DataTable rows, ControlSchemasDictionary schemas, SerializableDictionary<string, string> attributes = null)
        {
            var data = new DataSet();
            data.Tables.Add(rows);
            return new DocumentEditOutcomeInfo
            {
                Outcome = new DocumentEditOutcome { Data = data },
                DocumentSchema = new DocumentSchemaOutcome2 { ControlSchemas = schemas },
                DocumentSettings = new DocumentSettingsOutcome { Title = "Счёт", DocumentAttributes = attributes },
            };
        }

        /// <summary>
        /// Two rows, ("болт", 3) and ("гайка", 5); AcceptChanges leaves both Unchanged, so the form
        /// starts with no pending edits.
        /// </summary>
        private static DataTable Rows()
        {
            var rows = new DataTable("ROWS");
            rows.Columns.Add("NAME", typeof(string));
            rows.Columns.Add("QTY", typeof(int));
            rows.Rows.Add("болт", 3);
            rows.Rows.Add("гайка", 5);
            rows.AcceptChanges();
            return rows;
        }

        // A caption attribute stored as "Caption" titles the form like "caption" does.
        [Fact]
        public void EditFormIsTitledByACaptionKeyOfAnotherCase()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var schemas = new ControlSchemasDictionary
            {
                { "name", new ControlSchema2 { ObjectCode = "name", Type = ControlType.TextBoxEdit, TableName = "ROWS", ColumnName = "NAME" } },
            };
            // The attribute key is "Caption" with a capital C; the expected caption is the
            // settings title, a space and the attribute value: "Счёт" + " " + "№ 5".
            var view = new DocumentEditView { OutcomeInfo = RowsDocument(Rows(), schemas, new SerializableDictionary<string, string> { { "Caption", "№ 5" } }) };

            view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());

            Assert.Equal("Счёт № 5", view.Caption);
        }

        // After the form is refreshed twice, a task subscribed to a grid's row change runs once per change.
        [Fact]
        public void RowTaskRunsOnceAfterTheFormIsRefreshed()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            // Without this registration the task name in the subscription below would not resolve
            // to RowActivated.
            TaskProvider.RegisterTasks(typeof(MetaDocumentViewsEdgeCasesTests));
            var schemas = new ControlSchemasDictionary
            {
                { "grid", new ControlSchema2 { ObjectCode = "grid", Type = ControlType.Grid, TableName = "ROWS" } },
                { "gname", new ControlSchema2 { ObjectCode = "gname", Type = ControlType.MapSimple, TableName = "ROWS", ColumnName = "NAME" } },
            };
            var outcomeInfo = RowsDocument(Rows(), schemas);
            var view = new DocumentEditView { OutcomeInfo = outcomeInfo };
            // The outcome info points back to the view drawn from it, as the macro test in the
            // next file also sets up.
            outcomeInfo.View = view;
            view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
            // Two refreshes after the draw: if each one left another handler on the grid's row
            // event, one row change would run the task three times instead of once.
            view.RefreshView(new Allabex.Core.Views.ViewStates.DataSetViewState());
            view.RefreshView(new Allabex.Core.Views.ViewStates.DataSetViewState());
            Assert.True(view.SubscribeToViewEvents(new ViewEventDescription("grid", ViewEvents.AfterRowActivate, "Test.MetaDocumentViews.RowActivated", new Dictionary<string, object>())));
            var grid = (KSGrid2)view.GetControlByCode("grid");
            // Reset after all setup, so only the activation below is counted.
            RowTaskRuns = 0;

            // Activating the second row is the single change; the assertion expects exactly one
            // run.
            grid.MonoGrid.ActiveRow = grid.MonoGrid.Rows[1];

            Assert.Equal(1, RowTaskRuns);
        }

        // A new grid row takes the active row's data though a text box bound to the same table comes first.
        [Fact]
        public void NewRowCopiesTheActiveRowWhenAFieldOfTheTableComesBeforeTheGrid()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            // The text box bound to ROWS.NAME is listed before the grid that shows the same table.
            var schemas = new ControlSchemasDictionary
            {
                { "name", new ControlSchema2 { ObjectCode = "name", Type = ControlType.TextBoxEdit, TableName = "ROWS", ColumnName = "NAME" } },
                { "grid", new ControlSchema2 { ObjectCode = "grid", Type = ControlType.Grid, TableName = "ROWS" } },
                { "gname", new ControlSchema2 { ObjectCode = "gname", Type = ControlType.MapSimple, TableName = "ROWS", ColumnName = "NAME" } },
                { "gqty", new ControlSchema2 { ObjectCode = "gqty", Type = ControlType.MapSimple, TableName = "ROWS", ColumnName = "QTY" } },
            };
            var rows = Rows();
            var view = new DocumentEditView { OutcomeInfo = RowsDocument(rows, schemas) };
            view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
            var grid = (KSGrid2)view.GetControlByCode("grid");
            // The active row is ("гайка", 5), the values the new row is expected to receive.
            grid.MonoGrid.ActiveRow = grid.MonoGrid.Rows[1];
            // NewRow gives a detached row with the table's columns; it is not added to the table
            // here.
            var added = rows.NewRow();

            view.AddNewRow(added);

            Assert.Equal("гайка", added["NAME"]);
            Assert.Equal(5, added["QTY"]);
        }

        // A document found by its link becomes the active row of a list sorted another way than its table.
        [Fact]
        public void LinkActivatesItsDocumentInASortedList()
        {
            Application.Init();
            var rows = new DataTable("LIST");
            rows.Columns.Add("LINK", typeof(int));
            rows.Columns.Add("NAME", typeof(string));
            rows.Columns.Add("CHECKED", typeof(int));
            rows.Rows.Add(11, "Счёт 1", 0);
            rows.Rows.Add(12, "Счёт 2", 0);
            rows.Rows.Add(13, "Счёт 3", 0);
            var data = new DataSet();
            data.Tables.Add(rows);
            var outcomeInfo = new DocumentListOutcomeInfo
            {
                Outcome = new DocumentListOutcome { Data = data },
                DocumentSchema = new DocumentSchemaOutcome2 { Title = "Счета" },
                DocumentSettings = new DocumentSettingsOutcome { CloseCode = "LINK" },
            };
            var view = new DocumentListView { OutcomeInfo = outcomeInfo };
            view.Draw(new DocumentListViewState { Title = "Мои счета" });
            var grid = Flatten(view).OfType<KSDetailizedGrid>().Single().MonoGrid;
            // The sort is applied after drawing and reverses LINK order (13, 12, 11), so link 11
            // is last in the view but first in the table.
            rows.DefaultView.Sort = "LINK DESC";

            // The link is passed as the string "11" and is looked up in LINK, the close-code
            // column, which holds ints.
            view.ActivateRow("11");

            // The grid row is mapped back to its DataRow and checked by LINK rather than by
            // position, since the positions differ under the sort.
            Assert.Equal(11, Allabex.Core.MonoViews.Utils.GridUtils.GetDataRow(grid.ActiveRow)["LINK"]);
        }

        // The filter's operation column offers its operations to choose from.
        [Fact]
        public void FilterOperationColumnOffersTheOperations()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var conditions = data.Tables.Add("FILTER");
            foreach (var column in new[] { "title", "oper", "text", "type", "func", "value_c", "obj_code" })
                conditions.Columns.Add(column, typeof(string));
            // One condition of type "C" with no operation chosen yet; the other columns of the row
            // are empty or null.
            conditions.Rows.Add("Номер", null, null, "C", "", null, "DOC");
            using (var view = new GetDocFilterView { OutcomeInfo = new DocumentEditOutcomeInfo { Outcome = new DocumentEditOutcome { Data = data } } })
            {
                // OnLoad is not public, so it is called by reflection to build the search grid as
                // loading the form would.
                typeof(GetDocFilterView).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { EventArgs.Empty });
                var grid = (MonoGridControl)typeof(GetDocFilterView).GetField("ugSearch", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);

                // The operation column's value list for this row must hold exactly these four
                // entries, in this order, the first being a single space.
                Assert.Equal(new[] { " ", "=", "<>", "Пусто" }, grid.Columns["oper"].ValueList);
            }
        }

        // A call whose only parameter row has no name is written without parameters and opens again.
        [Fact]
        public void ProcedureCallWithoutNamedParametersOpensAgain()
        {
            Application.Init();
            var view = new XMLEditView("<proc name=\"dbo.calc\"><param name=\"year\" value=\"2024\" var=\"0\"/></proc>");
            var name = (Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor)typeof(XMLEditView).GetField("uteName0", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            // Clearing the only parameter's name leaves the call with no named parameter rows.
            name.Text = string.Empty;
            var xml = view.XMLText;

            // The written text must parse again into a new editor.
            var reopened = new XMLEditView(xml);

            Assert.Equal("dbo.calc", ((Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor)typeof(XMLEditView).GetField("uteProcName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(reopened)).Text);
        }

        /// <summary>
        /// Depth-first, the control itself before its children; used to find the list view's grid
        /// wherever it is nested.
        /// </summary>
        private static IEnumerable<MonoControl> Flatten(MonoControl control)
        {
            return new[] { control }.Concat(control.Controls.Cast<MonoControl>().SelectMany(Flatten));
        }
    }
}
