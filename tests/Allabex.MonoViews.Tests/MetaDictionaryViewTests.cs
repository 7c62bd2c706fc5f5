/*
 * Two tests build a dictionary form from an in-memory data set and settings and draw it as a
 * single-selection picker. Each then runs the form's non-public OnLoad by reflection, makes the
 * second grid row active and checks what the form reports. The first checks the plain dictionary
 * view's row count, status text and returned record. The second checks a KBK dictionary view whose
 * field tab, built from the document schema, follows the active row. Both read the grid only after
 * Draw and OnLoad have run, in that order.
 */
using System.Data;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.MonoControls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.Views.ViewStates;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;

namespace Allabex.MonoViews.Tests
{
    // 072's dictionary: drawn from its records and settings, it shows the rows in its grid, counts them in the status bar
    // and gives back the active row as the chosen record.
    public class MetaDictionaryViewTests
    {
        /// <summary>
        /// An empty subclass that gives the tests a context to install when none is set yet.
        /// </summary>
        private class TestContext : ApplicationContext
        {
        }

        [Fact]
        public void DictionaryShowsItsRowsAndReturnsTheActiveRecord()
        {
            Application.Init();
            // Keeps a context that is already installed and creates one only when Current is null.
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var table = data.Tables.Add("CURRENCY");
            table.Columns.Add("LINK", typeof(int));
            table.Columns.Add("NAME", typeof(string));
            table.Columns.Add("CHECKED", typeof(int));
            table.Rows.Add(1, "Рубль", 0);
            table.Rows.Add(2, "Доллар", 0);
            // OpenCode and CloseCode name the NAME and LINK columns of the CURRENCY table built
            // above.
            var outcomeInfo = new DocumentSelectOutcomeInfo
            {
                Outcome = new RelationalOutcome { Data = data },
                OutcomeIdentifier = new DictionaryIdentifier("CURRENCY"),
                DocumentSettings = new DocumentSettingsOutcome { Title = "Валюты", OpenCode = "NAME", CloseCode = "LINK" },
                DataIsUpdatedFromServer = true,
            };
            var view = new DictionaryView { OutcomeInfo = outcomeInfo };

            // ShowSelectForm with Selection.Single draws the view as a picker of one record, which
            // matches the single record expected from GetSelectedRecords below.
            view.Draw(new MacrosViewState { DictionaryArguments = new DictionaryArguments { ShowSelectForm = true }, Selection = Selection.Single });
            // OnLoad is a non-public instance method of MonoForm, and the form is never shown, so
            // reflection runs the load step after Draw.
            typeof(MonoForm).GetMethod("OnLoad", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(view, new object[] { System.EventArgs.Empty });
            var grid = view.KSCtrlGrid.MonoGrid;
            // Rows[1] is the second row added, Доллар, so the record returned must follow the
            // active row and not the first row.
            grid.ActiveRow = grid.Rows[1];
            var records = view.GetSelectedRecords();

            Assert.Equal(2, grid.Rows.Count);
            // The status panel counts both rows of the table: the label text followed by 2.
            Assert.Equal("Количество записей: 2", view.StatusBar.Panels["MainStatusPanel"].Text);
            Assert.Equal("Доллар", Assert.Single(records)["NAME"]);
        }

        // The KBK dictionary: the list tab shows the rows, the field tab (built from the layout) follows the active row.
        [Fact]
        public void KbkDictionaryFieldsFollowTheActiveRow()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var table = data.Tables.Add("KBK");
            table.Columns.Add("LINK", typeof(int));
            table.Columns.Add("NAME", typeof(string));
            table.Columns.Add("CHECKED", typeof(int));
            table.Rows.Add(1, "Налоги", 0);
            table.Rows.Add(2, "Сборы", 0);
            // The KBK view takes an edit outcome that carries a document schema, unlike the plain
            // dictionary's select outcome, because its field tab is built from ControlSchemas.
            var outcomeInfo = new DocumentEditOutcomeInfo
            {
                Outcome = new DocumentEditOutcome { Data = data },
                OutcomeIdentifier = new DictionaryIdentifier("KBK"),
                DocumentSchema = new DocumentSchemaOutcome2
                {
                    Title = "КБК",
                    ControlSchemas = new ControlSchemasDictionary
                    {
                        { "name", new ControlSchema2 { ObjectCode = "name", Type = ControlType.TextBoxEdit, TableName = "KBK", ColumnName = "NAME" } },
                    },
                },
                DocumentSettings = new DocumentSettingsOutcome { Title = "КБК", OpenCode = "NAME", CloseCode = "LINK" },
            };
            // The schema's only field, name, is bound to NAME in the KBK table and is checked
            // against the active row below.
            var view = new DictionaryKBKView { OutcomeInfo = outcomeInfo };

            view.Draw(new MacrosViewState { DictionaryArguments = new DictionaryArguments { ShowSelectForm = true }, Selection = Selection.Single });
            // Run by reflection for the same reason as in the first test: the form is drawn but
            // never shown.
            typeof(MonoForm).GetMethod("OnLoad", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(view, new object[] { System.EventArgs.Empty });
            var grid = view.KSCtrlGrid.MonoGrid;
            // Rows[1] is Сборы, the second row added.
            grid.ActiveRow = grid.Rows[1];
            // The row is activated as the user's click does (the grid raises AfterRowActivate).
            typeof(Allabex.Core.MonoControls.Grid.MonoGridControl).GetMethod("OnAfterRowActivate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid, null);

            Assert.Equal(2, grid.Rows.Count);
            // The name field shows Сборы, the active row's NAME, and not Налоги from row 0.
            Assert.Equal("Сборы", ((Allabex.Meta.MonoViews.KSControls.KSTextBox2)view.GetControlByCode("name")).Text);
            // The view's current row for KBK is index 1, so the form's own row position moved
            // along with the grid.
            Assert.Equal(1, view.GetDataRowIndex("KBK"));
        }
    }
}
