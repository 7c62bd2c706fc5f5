/*
 * Drives the data primitives view without showing it. A DataSet holding a templates table and a
 * primitives table goes into the view's outcome, an expression is typed into the view's private
 * text box, and the private button handler is invoked by reflection. The test then reads the
 * private result label and the result grid through the Field helper.
 */
using System.Data;
using System.Reflection;
using Allabex.Budget.MonoViews.UI;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Controls;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.Views.Objects;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 062's string expressions analyser: the expression typed in is parsed with the first template (by
    // order) whose pattern, the primitives put in, matches it; the grid shows the values it took.
    public class BudgetDataPrimitivesViewTests
    {
        /// <summary>
        /// Reads a private instance field of DataPrimitivesView by name. A field that is not found
        /// makes GetField return null, and the GetValue call then throws.
        /// </summary>
        private static object Field(object view, string name)
        {
            return typeof(DataPrimitivesView).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        }

        [Fact]
        public void AnalyseShowsTheValuesOfTheMatchingTemplate()
        {
            Application.Init();
            var data = new DataSet();
            var templates = data.Tables.Add("templates");
            templates.Columns.Add("link", typeof(int));
            templates.Columns.Add("name");
            templates.Columns.Add("template");
            templates.Columns.Add("orders", typeof(int));
            // Template 1 is "{num}" alone and comes first by orders. The expected result names
            // template 2, so "ab-42" must not be taken by template 1.
            templates.Rows.Add(1, "Сумма", "{num}", 1);
            templates.Rows.Add(2, "Код и сумма", "{code}-{num}", 2);
            var primitives = data.Tables.Add("primitives");
            primitives.Columns.Add("link", typeof(int));
            primitives.Columns.Add("name");
            primitives.Columns.Add("pattern");
            primitives.Rows.Add(1, "code", "[a-z]+");
            primitives.Rows.Add(2, "num", "[0-9]+");
            var view = new DataPrimitivesView { OutcomeInfo = new DocumentTreeOutcomeInfo { Outcome = new DocumentEditOutcome { Data = data } } };
            ((KSTextBox2)Field(view, "kstbExpr")).Text = "ab-42";

            // The handler is called as the button would call it, with a null sender and empty
            // event args.
            typeof(DataPrimitivesView).GetMethod("ultraButton1_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { null, System.EventArgs.Empty });

            Assert.Equal("Результат разбора: применен 'Код и сумма'", ((MonoLabel)Field(view, "lblResult")).Text);
            var shown = (DataTable)((KSCtrlGrid2)Field(view, "ksGridResult")).MonoGrid.DataSource;
            // The grid's first row holds the values taken, in the template's order: "ab" for code,
            // then "42" for num.
            Assert.Equal(new object[] { "ab", "42" }, shown.Rows[0].ItemArray);
        }
    }
}
