/*
 * Tests the SMU.GridsColors macro step, which takes conditional colour rules from its
 * X_CONDITIONALCOLORS argument and puts them on a grid as draw filters. On a document form,
 * X_ALIASES names the table whose grid gets the rules; on a list form, the list's own grid gets
 * them. The rules are then read back from the grid's GridDrawFilter and checked against a
 * hand-built row, and a macro without colours is refused.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.Tasks;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.WinViews.KSControls;
using Allabex.Meta.WinViews.UI;
using Allabex.SMU.WinViews.Filters.DrawFilters;
using Allabex.SMU.WinViews.Tasks;
using Xunit;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace Allabex.SMU.WinViews.Tests
{
    public class GridsColorTests
    {
        /// <summary>
        /// Two rules for table OUT: the first has no COLUMNS and colours whole rows red where FLAG
        /// = 0; the second names NOM and colours that cell green where FLAG = 1.
        /// </summary>
        private const string Colors =
            "<ctrl name=\"OUT\"><prop name=\"CONDITION\" value=\"FLAG = 0\" /><prop name=\"COLOR\" value=\"Red\" /></ctrl>" +
            "<ctrl name=\"OUT\"><prop name=\"CONDITION\" value=\"FLAG = 1\" /><prop name=\"COLUMNS\" value=\"NOM\" /><prop name=\"COLOR\" value=\"Green\" /></ctrl>";

        // The macro, run as a step on the document form, gives the grid of the aliased table a row rule and a cell rule.
        [Fact]
        public void GridsColorsGivesTheAliasedGridRowAndCellRules()
        {
            TaskProvider.RegisterTasks(typeof(GridsColor).Assembly);
            // TableName OUT is what the ALIAS entry in X_ALIASES matches.
            var grid = new KSGrid2 { Schema = new ControlSchema2 { ObjectCode = "Grid1", Name = "Grid1", TableName = "OUT" } };
            using (var view = new DocumentEditView())
            {
                view.OutcomeInfo = new DocumentEditOutcomeInfo { Outcome = new DocumentEditOutcome(), View = view };
                view.KSControls.Add(grid);
                view.Draw(null);
                var macro = new MacroSequence(MacroFunctionsManager2.PrepareFunction("SMU.GridsColors", new Dictionary<string, object>
                {
                    { "X_ALIASES", "<ctrl><prop name=\"ALIAS\" value=\"OUT\" /></ctrl>" },
                    { "X_CONDITIONALCOLORS", Colors }
                }));
                macro.DocumentOutcomeInfo = view.OutcomeInfo;
                MacroFunctionsManager2.ExecuteNextStep(null, macro);
            }

            var filter = (GridDrawFilter)grid.UltraGrid.DrawFilter;
            // Single requires exactly one row rule and one cell rule, one made from each ctrl
            // entry.
            var rowRule = ((RowColorDrawFilter)filter.Get(f => f is RowColorDrawFilter)).RowsColors.Single();
            var cellRule = ((CellColorDrawFilter)filter.Get(f => f is CellColorDrawFilter)).CellsColors.Single();
            var table = new DataTable("OUT");
            table.Columns.Add("FLAG", typeof(int));
            table.Columns.Add("NOM");
            // FLAG 0 meets the row rule's FLAG = 0 and fails the cell rule's FLAG = 1.
            var row = table.Rows.Add(0, "1");
            Assert.True(rowRule.CheckCondition(row));
            Assert.Equal("Red", rowRule.Color);
            Assert.Equal(new[] { "NOM" }, cellRule.ColumnsNames);
            // The cell rule covers NOM, but its condition FLAG = 1 is false for this row.
            Assert.False(cellRule.CheckCondition("NOM", row));
        }

        // On a list form the macro needs no aliases: the rules go to the form's one grid.
        [Fact]
        public void GridsColorsColoursTheGridOfAListForm()
        {
            TaskProvider.RegisterTasks(typeof(GridsColor).Assembly);
            using (var list = new DocumentListView())
            {
                var macro = new MacroSequence(MacroFunctionsManager2.PrepareFunction("SMU.GridsColors", new Dictionary<string, object> { { "X_CONDITIONALCOLORS", Colors } }));
                // A BaseViewableOutcomeInfo whose view is the list: neither document data nor
                // aliases are given.
                macro.DocumentOutcomeInfo = new Allabex.Core.Views.Objects.BaseViewableOutcomeInfo { View = list };
                MacroFunctionsManager2.ExecuteNextStep(null, macro);
                Assert.NotNull(((GridDrawFilter)list.Grid.UltraGrid.DrawFilter).Get(f => f is RowColorDrawFilter));
            }
        }

        [Fact]
        public void GridsColorsRefusesAMacroWithoutColors()
        {
            // No arguments means no X_CONDITIONALCOLORS; GridsColors, called directly here rather
            // than through ExecuteNextStep, throws ArgumentException for that.
            var macro = new MacroSequence(MacroFunctionsManager2.PrepareFunction("SMU.GridsColors", null));
            Assert.Throws<ArgumentException>(() => GridsColor.GridsColors(macro));
        }
    }
}
