/*
 * Task handlers for budget document screens, found through their Task attributes: an import of
 * documents from another database that only a general admin may run, syncing a slave grid's active
 * row to the master grid's key value, moving checked rows between two grids of an edit view, and
 * showing running sums in the view's status bar. Each handler works on the document data set
 * reached through the outcome info and on controls found by code on the DocumentEditView.
 * CalculateStatusBarSumRest calls CalculateStatusBarSum first, so the Sum and Rest panels are
 * refreshed together. Most handlers return quietly when a view, grid or value they need is absent.
 */
using System;
using System.Data;
using System.Linq;
using Allabex.Budget.DomainControllers.Tasks.Macros.MacrosWrapperClasses;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.MonoViews;
using Allabex.Core;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using Allabex.Core.MonoViews;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;

namespace Allabex.Budget.MonoViews.Tasks
{
    /// <summary>
    /// Holds both static and instance task handlers; the class itself has no fields, so no state is
    /// shared between calls.
    /// </summary>
    public class DocumentTasks
    {
        /// <summary>
        /// Three gates run in order before the import: the general-admin check, a Yes/No warning
        /// that both databases must hold identical reference data, and a prompt for the source
        /// database name; leaving any of them ends the task without importing.
        /// </summary>
        [Task("Budget.Document.ImportIL", ImplementedPlugins = new[] { "Allabex.Budget.Plugins.DocumentPlugins.ImportDocILPlugin" })]
        public static void ImportDocIL(
            Meta.DomainControllers.Presenters.DocumentPresenter presenter,
            DocumentOutcomeInfo outcomeInfo)
        {
            const string mes = "Данный режим доступен только системному администратору!";
            if (!ApplicationContext.Current.ConnectionSettings.UserIsGeneralAdmin)
            {
                ChooseBox.Show(mes, "Внимание", ChooseIcons.Warning);
                return;
            }

            const string msg =
                "Использовать данный режим можно только в случае, когда текущая база данных была создана путём очистки оперативных данных базы экспорта и содержит идентичные ей справочные данные!\r\nВ случае, если производилась корректировка справочных данных текущей базы или базы экспорта, справочные реквизиты импортированных документов могут принять пустые или неверные значения.\r\nПродолжить?";

            if (ChooseBox.Show(msg, "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question) !=
                ChooseBoxDialogResult.Yes)
            {
                return;
            }

            // dbName starts empty and is filled through ref; a false result from Query ends the
            // task.
            var dbName = string.Empty;
            if (!InputBox.Query(CommonUI.MainForm, "Импорт данных из базы предыдущего года",
                                "Имя базы данных предыдущего года версии не ниже 058.01:", ref dbName)) return;

            DomainControllers.Tasks.Macros.MacrosWrapperClasses.ImportDocIL.Execute(presenter, outcomeInfo, dbName);
        }

        /// <summary>
        /// Keeps a slave grid in step with a master grid: the value in the master's active row
        /// under column key is looked up in the slave's column of the same name, and the first
        /// matching slave row becomes active. Both grids are found by code on the view, which must
        /// be a DocumentEditView for the casts to succeed.
        /// </summary>
        [Task("MGActiveRowChanged")]
        public void MultiGridActiveRowChanged(
            DocumentEditOutcomeInfo outcomeInfo,
            string masterGridCode,
            string slaveGridCode,
            string key)
        {
            if (outcomeInfo == null) return;

            var masterGrid = ((DocumentEditView)outcomeInfo.View).GetControlByCode(masterGridCode) as KSGrid2;
            var slaveGrid = ((DocumentEditView)outcomeInfo.View).GetControlByCode(slaveGridCode) as KSGrid2;

            if (masterGrid == null || slaveGrid == null) return;

            // Rows that are not data rows carry nothing to match and are ignored.
            if (!masterGrid.MonoGrid.ActiveRow.IsDataRow) return;

            var objValue = masterGrid.MonoGrid.ActiveRow.GetCellValue(key);

            // A null key value leaves the slave grid's active row unchanged.
            if (objValue == null) return;

            var slaveRowIndex = GetRowIndexByLink(slaveGrid.MonoGrid, key, objValue);

            // The index must be within the slave grid's row count.
            if (slaveRowIndex < 0 ||
                slaveGrid.MonoGrid.Rows.Count <= slaveRowIndex) return;

            slaveGrid.MonoGrid.ActiveRow = slaveGrid.MonoGrid.Rows[slaveRowIndex];
        }

        /// <summary>
        /// Linear scan that returns the Index of the first row whose strLink cell equals link, or
        /// -1 when none does; with duplicate values only the first row is found.
        /// </summary>
        public static int GetRowIndexByLink(MonoGridControl grid, string strLink, object link)
        {
            // Rows with a null link cell are skipped. Equals compares boxed values, so an
            // int 5 does not match a long 5.
            foreach (
                var row in
                    grid.Rows.Where(row => row.GetCellValue(strLink) != null)
                        .Where(row => row.GetCellValue(strLink).Equals(link)))
            {
                return row.Index;
            }
            return -1;
        }

        [DumbMacro]
        [Task("Budget.Document.MoveGridRecords",
            ImplementedPlugins = new[] { "Allabex.Budget.Plugins.DocumentPlugins.MoveGridRecords", "MoveGridRecords" })]
        public void MoveGridRecords(
            MacroSequence macro,
            DocumentEditOutcomeInfo outcomeInfo,
            string grid_Src,
            string grid_Dest)
        {
            // With a macro the grid names come from its X_GRID_SRC and X_GRID_DEST arguments and
            // the grid_Src and grid_Dest parameters are ignored; without one the parameters are
            // used.
            var xGridSrc = macro == null ? grid_Src : macro.TryGetStringArgument("X_GRID_SRC");
            var xGridDest = macro == null ? grid_Dest : macro.TryGetStringArgument("X_GRID_DEST");

            if (string.IsNullOrEmpty(xGridSrc))
            {
                // The spelling without the underscore is tried only when the first one is empty;
                // with no macro an empty name stays empty and the grid lookup below finds nothing.
                xGridSrc = macro == null ? string.Empty : macro.TryGetStringArgument("X_GRIDSRC");
            }

            if (string.IsNullOrEmpty(xGridDest))
            {
                xGridDest = macro == null ? string.Empty : macro.TryGetStringArgument("X_GRIDDEST");
            }

            DocumentEditOutcomeInfo docOutcomeInfo;
            // A macro supplies its own outcome info, which must be an edit outcome; the
            // outcomeInfo parameter is then unused.
            if (macro != null)
            {
                var oi = macro.DocumentOutcomeInfo;
                if (!(oi is DocumentEditOutcomeInfo)) return;
                docOutcomeInfo = oi as DocumentEditOutcomeInfo;
            }
            else
            {
                docOutcomeInfo = outcomeInfo;
            }

            if(docOutcomeInfo == null || !(docOutcomeInfo.View is DocumentEditView)) return;

            int n;
            // A name that parses as an integer is an alias number that the view turns into a grid
            // code, so "2" goes through GetGridCodeByAlias while "rows2" is used as the code
            // directly; n itself is discarded.
            var code1 = int.TryParse(xGridSrc, out n) ? ((IDocumentEditView)docOutcomeInfo.View).GetGridCodeByAlias(xGridSrc) : xGridSrc;

            var code2 = int.TryParse(xGridDest, out n) ? ((IDocumentEditView)docOutcomeInfo.View).GetGridCodeByAlias(xGridDest) : xGridDest;

            var grid1 = ((DocumentEditView)docOutcomeInfo.View).GetControlByCode(code1) as KSGrid2;
            var grid2 = ((DocumentEditView)docOutcomeInfo.View).GetControlByCode(code2) as KSGrid2;

            if(grid1 == null || grid2 == null) return;

            // The rows to move are identified by their CloseCode values among the checked rows of
            // the source grid.
            var rowLinks = GridUtils.GetCheckedLinks(grid1.MonoGrid, docOutcomeInfo.DocumentSettings.CloseCode);

            // The grid may be bound to a DataSet directly or through a BindingSource wrapping one;
            // either way the table is picked by the grid's DataMember.
            var srcTable = grid1.MonoGrid.DataSource is DataSet 
                ? (DataSet)grid1.MonoGrid.DataSource 
                : (DataSet) ((System.Windows.Forms.BindingSource) grid1.MonoGrid.DataSource).DataSource;
            var srcDataTable = srcTable.Tables[grid1.MonoGrid.DataMember];

            var destTable = grid2.MonoGrid.DataSource is DataSet
                ? (DataSet)grid2.MonoGrid.DataSource
                : (DataSet)((System.Windows.Forms.BindingSource)grid2.MonoGrid.DataSource).DataSource;
            var destDataTable = destTable.Tables[grid2.MonoGrid.DataMember];

            foreach (var link in rowLinks)
            {
                // Only the first row matching the link is moved; a link that no longer has a row
                // is skipped.
                var rows = srcDataTable.Select(string.Format("{0} = {1}",
                    docOutcomeInfo.DocumentSettings.CloseCode, link));

                if (rows.Length == 0)
                    continue;

                var row = rows[0];

                var newRow = destDataTable.NewRow();

                // Columns are copied by name and only where the destination has a column of the
                // same name; the other cells of newRow keep their defaults until they are filled
                // below.
                foreach (DataColumn column in srcDataTable.Columns)
                {
                    if (destDataTable.Columns.Contains(column.ColumnName))
                    {
                        newRow[column.ColumnName] = row[column.ColumnName];
                    }
                }

                destDataTable.Rows.Add(newRow);

                // The dictionary maps each table name to that table's current row index in the view.
                var dict = docOutcomeInfo.Outcome.Data.Tables.Cast<DataTable>().ToDictionary(table => table.TableName,
                                                                             table =>
                                                                             ((IBaseDocumentEditView)docOutcomeInfo.View).
                                                                                 GetDataRowIndex(table.TableName));

                // Empty cells of the new row are filled from related tables, using the current row
                // of each table as given by dict.
                docOutcomeInfo.FillRowByRelationDataIfValueIsEmpty(newRow, destDataTable.TableName, dict, false);

                // The next active index is taken before the source row is removed, while the view
                // still sees the row being moved.
                var nextActiveRowIndex = ((DocumentEditView)docOutcomeInfo.View).GetNextActiveRowIndex(srcDataTable.TableName);

                // Rows.Remove takes the row out of the table outright instead of leaving it marked
                // Deleted.
                srcDataTable.Rows.Remove(row);

                ((DocumentEditView)docOutcomeInfo.View).SetActiveRow(srcDataTable.TableName, nextActiveRowIndex, true);

                // After each move the last row of the destination grid becomes active.
                grid2.MonoGrid.ActiveRow = grid2.MonoGrid.Rows[grid2.MonoGrid.Rows.Count - 1];
            }

            // Both grids are refreshed once, after all rows have moved.
            grid1.MonoGrid.Update();
            grid2.MonoGrid.Update();
        }

        /// <summary>
        /// Rest is the total of rows1 minus the totals of rows2 and rows3, each summed over summa
        /// and sum_y01 of live rows; all three tables and both columns must exist. Example: totals
        /// of 100, 30 and 80 give -10, which is shown red and bold.
        /// </summary>
        [Task("StatusBarSumRestCalculation")]
        public static void CalculateStatusBarSumRest(DocumentEditOutcomeInfo outcomeInfo, string aliasNumber)
        {
            if (outcomeInfo.View == null) return;

            // The Sum panel is refreshed first, then the Rest panel.
            CalculateStatusBarSum(outcomeInfo, aliasNumber);

            double sum1 = 0;
            double sum2 = 0;
            double sum3 = 0;

            foreach (DataRow row in outcomeInfo.Outcome.Data.Tables["rows1"].Rows)
            {
                // Deleted and detached rows are skipped, because a deleted row's current values
                // cannot be read and neither kind should count.
                if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                    continue;

                // DBNull cells add nothing, and both columns add into the same sum.
                if(row["summa"] != DBNull.Value)
                    sum1 += Convert.ToDouble(row["summa"]);

                if (row["sum_y01"] != DBNull.Value)
                    sum1 += Convert.ToDouble(row["sum_y01"]);
            }

            foreach (DataRow row in outcomeInfo.Outcome.Data.Tables["rows2"].Rows)
            {
                if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                    continue;

                if (row["summa"] != DBNull.Value)
                    sum2 += Convert.ToDouble(row["summa"]);

                if (row["sum_y01"] != DBNull.Value)
                    sum2 += Convert.ToDouble(row["sum_y01"]);
            }

            foreach (DataRow row in outcomeInfo.Outcome.Data.Tables["rows3"].Rows)
            {
                if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                    continue;

                if (row["summa"] != DBNull.Value)
                    sum3 += Convert.ToDouble(row["summa"]);

                if (row["sum_y01"] != DBNull.Value)
                    sum3 += Convert.ToDouble(row["sum_y01"]);
            }

            var sumTotal = sum1 - sum2 - sum3;

            // The panel is created on first use with spring sizing and no wrapping, then found
            // again by name on later calls.
            var panel = ((IMonoStatusBar)outcomeInfo.View).GetStatusPanel("Rest");
            if (panel == null)
            {
                panel = ((IMonoStatusBar)outcomeInfo.View).AddStatusPanel("Rest", MonoPanelStyle.Text);
                panel.SizingMode = MonoPanelSizingMode.SpringOver;
                panel.WrapText = MonoDefaultableBoolean.False;
            }

            // The format gives group separators and two decimals, so 1234567.5 becomes
            // 1,234,567.50 where the current culture groups with commas.
            panel.Text = string.Format("Остаток: {0}", sumTotal.ToString("##,###,##0.00"));
            panel.Appearance.ForeColor = sumTotal < 0 ? System.Drawing.Color.Red : System.Drawing.Color.Black;
            panel.Appearance.FontData.Bold = sumTotal < 0 ? MonoDefaultableBoolean.True : MonoDefaultableBoolean.False;
        }

        /// <summary>
        /// Sums summa and sum_y01 over the live rows of one table and shows the total in the Sum
        /// panel. The table comes from the TableAlias of the view's grid control or, when there is
        /// no grid control, from the aliasNumber passed in; GetAliasByOrder maps that value to an
        /// alias whose Name is the table name.
        /// </summary>
        [Task("StatusBarSumCalculation")]
        public static void CalculateStatusBarSum(DocumentEditOutcomeInfo outcomeInfo, string aliasNumber)
        {
            if (outcomeInfo.View == null)
                return;

            var gridControl = ((DocumentEditView)outcomeInfo.View).GetGridControl();
            var objAliasName =
                outcomeInfo.DocumentSettings.ObjectAliases.GetAliasByOrder(gridControl != null
                                                                               ? gridControl.TableAlias
                                                                               : aliasNumber).Name;

            double sumTotal = 0;
            foreach (DataRow row in outcomeInfo.Outcome.Data.Tables[objAliasName].Rows)
            {
                if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                    continue;

                if(row["summa"] != DBNull.Value)
                    sumTotal += Convert.ToDouble(row["summa"]);

                if (row["sum_y01"] != DBNull.Value)
                    sumTotal += Convert.ToDouble(row["sum_y01"]);
            }

            var panel = ((IMonoStatusBar)outcomeInfo.View).GetStatusPanel("Sum");
            if (panel == null)
            {
                panel = ((IMonoStatusBar)outcomeInfo.View).AddStatusPanel("Sum", MonoPanelStyle.Text);
                panel.SizingMode = MonoPanelSizingMode.SpringOver;
                panel.WrapText = MonoDefaultableBoolean.False;
            }

            panel.Text = string.Format("Сумма: {0}", sumTotal.ToString("##,###,##0.00"));
        }
    }
}
