/*
 * Builds document edit views from hand-made DataSets and control schemas and draws them with an
 * empty DataSetViewState. The protected OnLoad is then invoked by reflection, so the load logic
 * runs without showing a window. Each test checks what the view wrote into the DataSet or its
 * grid, or the form's own properties. ApplicationContext.Current is set to a bare subclass only
 * when it is still null, so tests in the same process share whichever context was set first.
 */
using System.Data;
using System.Reflection;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Budget.MonoViews.UI;
using Allabex.Core;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.Views.Objects;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using ControlSchemasDictionary = Allabex.Meta.DomainObjects.ControlSchemasDictionary;

namespace Allabex.MonoViews.Tests
{
    // 062's document forms. The form of checked child rows: on load the parent rows' fields go into the child row with the
    // same key (a key matching no child row is skipped), and the child rows of the given links are ticked.
    public class BudgetDocumentEditFormsTests
    {
        /// <summary>
        /// An empty ApplicationContext subclass, used only so that Current is not null.
        /// </summary>
        private class TestContext : ApplicationContext
        {
        }

        [Fact]
        public void OnLoadCopiesParentFieldsAndTicksTheLinkedRows()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            data.Tables.Add("HEAD").Columns.Add("NUM", typeof(string));
            var spec = data.Tables.Add("SPEC");
            spec.Columns.Add("LINK", typeof(string));
            spec.Columns.Add("SUMMA", typeof(decimal));
            spec.Columns.Add("checked", typeof(string));
            // Both child rows start unticked with SUMMA 0. LINK "7" matches a parent; LINK "8" has
            // no parent but is the one listed in CheckedLinks.
            spec.Rows.Add("7", 0m, null);
            spec.Rows.Add("8", 0m, null);
            var parents = new DataTable("PARENT");
            parents.Columns.Add("ID", typeof(string));
            parents.Columns.Add("SUM", typeof(decimal));
            parents.Rows.Add("7", 150m);
            // Parent "9" has no child row with that key, so its SUM of 30 is skipped.
            parents.Rows.Add("9", 30m);
            // Order "2" matches the alias added below, and the assertion on ChildKeyField expects
            // that alias's KeyField. Each parent's SUM is mapped to the child's SUMMA through the
            // SrcFields and DestFields pair.
            var identifier = new EditDSCheckedIdentifier
            {
                ObjectCode = "SPEC_EDIT", Order = "2", ParentKeyField = "ID", CheckedLinks = new System.Collections.Generic.List<string> { "8" },
                ParentDataRows = new[] { parents.Rows[0], parents.Rows[1] }, DestFields = new[] { "SUMMA" }, SrcFields = new[] { "SUM" },
            };
            var aliases = new ObjectAliases();
            aliases.Aliases.Add(new ObjectAliases.Alias { Order = 2, Name = "SPEC", KeyField = "LINK" });
            var view = new EditDSCheckedView
            {
                OutcomeInfo = new DocumentEditOutcomeInfo
                {
                    Outcome = new DocumentEditOutcome { Data = data },
                    OutcomeIdentifier = identifier,
                    DocumentSchema = new DocumentSchemaOutcome2
                    {
                        ControlSchemas = new ControlSchemasDictionary
                        {
                            { "grid", new ControlSchema2 { ObjectCode = "grid", Type = ControlType.Grid, TableName = "SPEC" } },
                            { "link", new ControlSchema2 { ObjectCode = "link", Type = ControlType.MapSimple, TableName = "SPEC", ColumnName = "LINK" } },
                            { "chk", new ControlSchema2 { ObjectCode = "chk", Type = ControlType.MapSimple, TableName = "SPEC", ColumnName = "checked" } },
                        },
                    },
                    DocumentSettings = new DocumentSettingsOutcome { ObjectAliases = aliases },
                },
            };

            // Draw runs first to build the controls from the schemas. OnLoad is then called
            // directly because it is not public.
            view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
            typeof(EditDSCheckedView).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { System.EventArgs.Empty });

            Assert.Equal("LINK", identifier.ChildKeyField);
            // Parent 7's SUM of 150 replaces the 0 in the child row keyed "7".
            Assert.Equal(150m, spec.Rows[0]["SUMMA"]);
            // The tick is read from the grid's second row, the one for LINK "8", as the string
            // "1".
            Assert.Equal("1", view.GetGridControlByAlias("2").MonoGrid.Rows[1].GetCellValue("checked").ToString());
            // Row "7" is not in CheckedLinks, so copying the parent's fields into it leaves its
            // checked column DBNull.
            Assert.Equal(System.DBNull.Value, spec.Rows[0]["checked"]);
        }

        // The split form on load composes each row's code from the seven classification fields of table 4,
        // joined with dots, and the document stays unchanged by it; its title is fixed.
        [Fact]
        public void DispenseSplitComposesTheCodeOnLoadWithoutChangingTheDocument()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            var sums = data.Tables.Add("dispensed_sum");
            sums.Columns.Add("code", typeof(string));
            // One sums row with an empty code, which the load fills in.
            sums.Rows.Add("");
            data.Tables.Add("T2");
            data.Tables.Add("T3");
            var codes = data.Tables.Add("T4");
            // The seven classification columns, in the order their values are joined.
            var fields = new[] { "cdep", "cdiv", "ctgt", "cexp", "citem", "cadd_bk", "clcl" };
            foreach (var field in fields)
                codes.Columns.Add(field, typeof(string));
            codes.Rows.Add("901", "0104", "0020400", "500", "211", "1", "7");
            // AcceptChanges clears the pending state, so HasChanges below shows only what the load
            // itself left behind.
            data.AcceptChanges();
            var info = new DocumentEditOutcomeInfo { Outcome = new DocumentEditOutcome { Data = data }, DocumentSchema = new DocumentSchemaOutcome2 { ControlSchemas = new ControlSchemasDictionary() } };
            var view = new DispenseSplitView { OutcomeInfo = info };
            info.View = view;

            view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());
            typeof(DispenseSplitView).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { System.EventArgs.Empty });
            // SetCaption is passed another text, yet the caption asserted is the form's own fixed
            // title.
            view.SetCaption("Документ");

            // The T4 row's values joined with dots in column order: 901, 0104, 0020400, 500, 211,
            // 1 and 7 give "901.0104.0020400.500.211.1.7".
            Assert.Equal("901.0104.0020400.500.211.1.7", sums.Rows[0]["code"]);
            // Although the code was written into dispensed_sum, the DataSet reports no pending
            // changes.
            Assert.False(data.HasChanges());
            Assert.Equal("Разбивка показателя", view.Caption);
        }

        // The budget account document form is drawn without its minimize and maximize buttons.
        [Fact]
        public void BudgetAccountDocumentFormHasNoCaptionSizeButtons()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var data = new DataSet();
            data.Tables.Add("HEAD").Columns.Add("NUM", typeof(string));
            var view = new BudgetAccountView2
            {
                OutcomeInfo = new DocumentEditOutcomeInfo { Outcome = new DocumentEditOutcome { Data = data }, DocumentSchema = new DocumentSchemaOutcome2 { ControlSchemas = new ControlSchemasDictionary() } },
            };

            // Only Draw is called; both caption buttons are already off after it.
            view.Draw(new Allabex.Core.Views.ViewStates.DataSetViewState());

            Assert.False(view.MaximizeBox);
            Assert.False(view.MinimizeBox);
        }
    }
}
