/*
 * Checks DocumentTasks.CalculateStatusBarSumRest against a drawn DocumentEditView. Three tables,
 * each with summa and sum_y01 columns, go into the outcome, and the call with "1" fills the Sum
 * and Rest status panels.
 */
using System.Data;
using System.Drawing;
using Allabex.Budget.MonoViews.Tasks;
using Allabex.Core;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Xunit;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;

namespace Allabex.MonoViews.Tests
{
    // 062's document tasks: the status bar's remainder of a form is the first table's sums less the second's
    // and the third's (summa and sum_y01 of the rows not deleted), shown in red when below zero.
    public class BudgetDocumentTasksTests
    {
        private class TestContext : ApplicationContext
        {
        }

        [Fact]
        public void StatusBarRestIsTheFirstTableLessTheOthers()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            foreach (var name in new[] { "rows1", "rows2", "rows3" })
            {
                var table = data.Tables.Add(name);
                table.Columns.Add("summa", typeof(decimal));
                table.Columns.Add("sum_y01", typeof(decimal));
            }
            data.Tables["rows1"].Rows.Add(600m, 400m);
            // sum_y01 is null in the other tables; only their summa values take part in the
            // expected rest.
            data.Tables["rows2"].Rows.Add(300m, null);
            data.Tables["rows3"].Rows.Add(800m, null);
            data.Tables["rows3"].Rows.Add(50m, null);
            data.AcceptChanges();
            // The row is deleted after AcceptChanges, so it stays in the table in the Deleted
            // state. Its 50 must be left out of the rest.
            data.Tables["rows3"].Rows[1].Delete();
            var aliases = new ObjectAliases();
            // Only rows1 is given an alias, with order 1.
            aliases.Aliases.Add(new ObjectAliases.Alias { Order = 1, Name = "rows1" });
            var outcomeInfo = new DocumentEditOutcomeInfo
            {
                Outcome = new DocumentEditOutcome { Data = data },
                DocumentSchema = new DocumentSchemaOutcome2 { ControlSchemas = new ControlSchemasDictionary() },
                DocumentSettings = new DocumentSettingsOutcome { Title = "Документ", ObjectAliases = aliases },
            };
            var view = new DocumentEditView { OutcomeInfo = outcomeInfo };
            view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
            // View is set after Draw, so the task can find the panels through the outcome info.
            outcomeInfo.View = view;

            DocumentTasks.CalculateStatusBarSumRest(outcomeInfo, "1");

            // Sum is rows1's summa plus its sum_y01: 600 + 400 = 1000.
            Assert.Equal("Сумма: " + 1000.0.ToString("##,###,##0.00"), view.GetStatusPanel("Sum").Text);
            // Rest is 1000 less rows2's 300 and rows3's remaining 800: 1000 − 300 − 800 = −100. It
            // is formatted with the same group pattern as the expected Sum.
            Assert.Equal("Остаток: " + (-100.0).ToString("##,###,##0.00"), view.GetStatusPanel("Rest").Text);
            // A rest below zero turns the panel's text red.
            Assert.Equal(Color.Red, view.GetStatusPanel("Rest").Appearance.ForeColor);
        }
    }
}
