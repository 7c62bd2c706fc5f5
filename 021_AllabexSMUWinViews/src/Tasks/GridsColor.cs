/*
 * Turns macro arguments into conditional fill rules on Infragistics grids. GridsColors parses
 * X_CONDITIONALCOLORS into ctrl entries and passes them to BindGridColors, either once per aliased
 * grid of an edit view or once for the grid of a list view. BindGridColors sends each entry by
 * whether it has a COLUMNS prop: entries with it become CellColorCond rules in the grid's
 * CellColorDrawFilter, and entries without it become RowColorCond rules in its RowColorDrawFilter.
 * Both filters sit inside the grid's GridDrawFilter and are created on first use. Because they
 * persist across calls, the binders replace or skip matching rules instead of appending blindly.
 */
namespace Allabex.SMU.WinViews.Tasks
{
    using Core.Collections;
    using Core.DomainControllers.Macro;
    using Core.Tasks;
    using Core.Views.Objects;
    using Core.WinViews.Utils;
    using Infragistics.Win.UltraWinGrid;
    using Meta.DomainObjects;
    using Meta.DomainObjects.Adapters;
    using Meta.Views;
    using Meta.WinViews.KSControls;
    using Meta.WinViews.UI;
    using SMU.Utils.Extensions;
    using SMU.Views.Extensions;
    using SMU.WinViews.Filters.DrawFilters;
    using SMU.WinViews.Utils;
    using System;
    using System.Drawing;
    using System.Linq;

    /// <summary>
    /// Конфигуратор раскраски ячеек грида, строк грида
    /// </summary>
    public static class GridsColor
    {
        /// <summary>
        /// Задача формата:
        /// X_CONDITIONALCOLORS = 
        /// <ctrl name="tableName1">
        ///     <prop name="CONDITION" value="F_IN_FOLDER_FLAG = 0" />
        ///     <prop name="COLUMNS" value="F_OUT_NOM,F_OUT_TYPE_NAME,INPUT_DATE" />
        ///     <prop name="COLOR" value="Red" />
        /// </ctrl>
        /// <ctrl name="tableName1">
        ///     <prop name="CONDITION" value="F_IN_FOLDER_FLAG = 1" />
        ///     <prop name="COLUMNS" value="F_OUT_NOM,F_OUT_TYPE_NAME,INPUT_DATE" />
        ///     <prop name="COLOR" value="Green" />
        /// </ctrl>
        /// </summary>
        [TaskAttribute("SMU.GridsColors")]
        [DumbMacro]
        public static void GridsColors(MacroSequence macro)
        {
            var gridsAliasesArgument = macro.TryGetStringArgument("X_ALIASES");
            var gridsConditionalColorsArgument = macro.TryGetStringArgument("X_CONDITIONALCOLORS");
            // X_CONDITIONALCOLORS is required for every view, while X_ALIASES is required only for
            // an edit view and is checked below.
            if (string.IsNullOrEmpty(gridsConditionalColorsArgument))
            {
                throw new ArgumentException("GridsConditionalColors. Не указаны цвета и условия.");
            }
            var gridsAliases = DocumentEditSchemaAdapter.ExtractAttributes(gridsAliasesArgument);
            var colors = DocumentEditSchemaAdapter.ExtractAttributes(gridsConditionalColorsArgument);
            // This is a direct cast, so an outcome of another type throws InvalidCastException
            // here.
            var outcomeInfo = (BaseViewableOutcomeInfo)macro.DocumentOutcomeInfo;
            if (outcomeInfo.View is IDocumentEditView)
            {
                if (string.IsNullOrEmpty(gridsAliasesArgument))
                {
                    throw new ArgumentException("GridsConditionalColors. Не указаны таблицы гридов.");
                }
                var documentEditView = outcomeInfo.View as IDocumentEditView;
                var gridAliases = gridsAliases.Ctrl;
                // Each ctrl entry of X_ALIASES names one grid by its ALIAS prop, matched
                // case-sensitively. That alias also becomes the table name of every rule bound to
                // the grid. A missing alias, or a control that is not a KSGrid2, gives a null
                // grid, which BindGridColors ignores.
                foreach (var gridAlias in gridAliases)
                {
                    var name = gridAlias.Props.FirstOrDefault(p => string.Equals(p.name, "ALIAS"))?.value;
                    var gridControl = documentEditView.GetGridControl(name) as KSGrid2;
                    BindGridColors(gridControl?.UltraGrid, colors, name);
                }
            }
            else if (outcomeInfo.View is DocumentListView)
            {
                // A list view has a single grid, so its rules carry no table name, and
                // CellColorCond skips the table check when TableName is null. Any other view type
                // matches neither branch, and the task does nothing.
                var documentListView = outcomeInfo.View as DocumentListView;
                BindGridColors(documentListView.Grid?.UltraGrid, colors);
            }
        }

        /// <summary>
        /// Связывает данные раскраски с гридом
        /// </summary>
        /// <param name="grid">Грид</param>
        /// <param name="colors">Данные раскраски грида</param>
        public static void BindGridColors(UltraGrid grid, Attr colors)
        {
            BindGridColors(grid, colors, null);
        }



        /// <summary>
        /// Связывает данные раскраски с гридом
        /// </summary>
        /// <param name="grid">Грид</param>
        /// <param name="colors">Данные раскраски грида</param>
        public static void BindGridColors(UltraGrid grid, Attr colors, string tableName)
        {
            if (grid == null)
            {
                return;
            }
            var attrProperties = colors.Ctrl;
            // Entries are applied in order, so a later entry can replace a rule bound by an
            // earlier one under the replacement rules of the two binders.
            foreach (var attrPropsGridColors in attrProperties)
            {
                if (attrPropsGridColors.Props.FirstOrDefault(p => string.Equals(p.name, "COLUMNS")) != null)
                {
                    BindGridCellsColors(grid, attrPropsGridColors, tableName);
                }
                else
                {
                    BindGridRowsColors(grid, attrPropsGridColors, tableName);
                }
            }
        }

        /// <summary>
        /// Binds one row rule. An entry whose COLOR or CONDITION is missing or empty is skipped
        /// without an error.
        /// </summary>
        private static void BindGridRowsColors(UltraGrid grid, AttrProperties colorCond, string tableName)
        {
            if (grid == null)
            {
                return;
            }
            //Выясняется, указаны ли колонки для закрашивания
            var columns = colorCond.Props.FirstOrDefault(p => string.Equals(p.name, "COLUMNS"));
            if (columns != null)
            {
                //т.к. строки закрашиваются полностью, колонки не должны быть указаны
                return;
            }
            var colorValue = colorCond.Props.FirstOrDefault(p => string.Equals(p.name, "COLOR"));
            string color = colorValue?.value;
            if (string.IsNullOrEmpty(color))
            {
                return;
            }
            var conditionValue = colorCond.Props.FirstOrDefault(p => string.Equals(p.name, "CONDITION"));
            string condition = conditionValue?.value;
            if (string.IsNullOrEmpty(condition))
            {
                return;
            }
            // The row filter is looked up by type inside the grid's GridDrawFilter and is added
            // only once. Later calls on the same grid therefore extend the same RowsColors list.
            var drawFilter = (GridDrawFilter)grid.DrawFilter;
            var rowColorDrawFilter = (RowColorDrawFilter)drawFilter.Get(filter => filter is RowColorDrawFilter);
            if (rowColorDrawFilter == null)
            {
                rowColorDrawFilter = new RowColorDrawFilter();
                drawFilter.Add(rowColorDrawFilter);
            }
            // An existing rule with the same condition, color and table makes the call a no-op, so
            // running the task again does not stack duplicates.
            if (CollectionUtils.Contains(rowColorDrawFilter.RowsColors,
                    rc => rc.Condition == condition && rc.Color == color && rc.TableName == tableName))
            {
                return;
            }
            // When the same condition is already bound with another color, every rule with that
            // condition is removed, whatever its table. For example, with (Red, "F_IN_FOLDER_FLAG
            // = 0", T1) present, binding Green for that condition on T1 leaves only the Green
            // rule.
            if (CollectionUtils.Contains(rowColorDrawFilter.RowsColors,
                rc => rc.Condition == condition && rc.Color != color))
            {
                rowColorDrawFilter.RowsColors.RemoveAll(rc => rc.Condition == condition);
            }
            rowColorDrawFilter.RowsColors.Add(new RowColorCond(color, condition, tableName));
        }

        private static void BindGridCellsColors(UltraGrid grid, AttrProperties colorCond, string tableName)
        {
            if (grid == null)
            {
                return;
            }
            //Выясняется, указаны ли колонки для закрашивания
            var columnsProp = colorCond.Props.FirstOrDefault(p => string.Equals(p.name, "COLUMNS"));
            // Column names are split on commas and kept as written, without trimming.
            // CheckCondition matches them exactly, so "A, B" yields " B", which matches only a
            // column whose name starts with that space.
            var columns = columnsProp?.value.Split(',');
            if (columns == null || !columns.Any())
            {
                return;
            }
            var colorValue = colorCond.Props.FirstOrDefault(p => string.Equals(p.name, "COLOR"));
            string color = colorValue?.value;
            if (string.IsNullOrEmpty(color))
            {
                return;
            }
            var conditionValue = colorCond.Props.FirstOrDefault(p => string.Equals(p.name, "CONDITION"));
            string condition = conditionValue?.value;
            if (string.IsNullOrEmpty(condition))
            {
                return;
            }
            var drawFilter = (GridDrawFilter)grid.DrawFilter;
            var cellColorDrawFilter = (CellColorDrawFilter)drawFilter.Get(filter => filter is CellColorDrawFilter);
            if (cellColorDrawFilter == null)
            {
                cellColorDrawFilter = new CellColorDrawFilter();
                drawFilter.Add(cellColorDrawFilter);
            }
            // Rules with the same condition and color are replaced whatever their table or
            // columns, so a new COLUMNS list swaps the column set. For example, (Red, "X = 0",
            // A,B) followed by (Red, "X = 0", C) leaves only the rule for C. A rule with the same
            // condition but another color is kept.
            var cellColorCond = cellColorDrawFilter.CellsColors.FirstOrDefault(rc => rc.Condition == condition && rc.Color == color);
            if (cellColorCond != null)
            {
                cellColorDrawFilter.CellsColors.RemoveAll(rc => rc.Condition == cellColorCond.Condition && rc.Color == cellColorCond.Color);
            }
            cellColorDrawFilter.CellsColors.Add(new CellColorCond(columns, color, condition, tableName));
        }
    }
}
