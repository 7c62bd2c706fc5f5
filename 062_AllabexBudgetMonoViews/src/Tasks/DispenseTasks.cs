/*
 * Tasks for dispense editing forms. One keeps a slave grid showing only the rows linked to the
 * master grid's active row and tops up that view with standard data. Two are macro steps that
 * delete rows from a dataset table, accept changes and report the step as complete. All three work
 * on the form's Outcome.Data DataSet. The row-change handler changes the slave table's DefaultView
 * RowFilter, and the macros remove rows directly from the table.
 */
using Allabex.Budget.Views;
using Allabex.Budget.Views.Objects;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Views.Objects;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using System;
using System.Data;
using System.Linq;

namespace Allabex.Budget.MonoViews.Tasks
{
    /// <summary>
    /// Набор задач для Dispense
    /// </summary>
    public class DispenseTasks
    {

        /// <summary>
        /// Вызывать при перемещении курсора на мастер-гриде
        /// Ищет слейв таблицу, ставит фильтр по полям связи. 
        /// Если отфильтрованных строк в таблице меньше STD_ROWS - копируем стандартные данные
        /// </summary>
        /// <param name="outcomeInfo">Outcome информация формы</param>
        /// <param name="masterGridCode">Код мастер-грида</param>
        /// <param name="slaveGridCode">Код слейв-грида</param>
        /// <param name="relation">Связи</param>
        /// <param name="hasFirstTable">Наличие первой таблицы ("dataset.field=dataset.field" после false)</param>
        [Task("Budget.Dispense.GridActiveRowChanged")]
        public void DispenseGridActiveRowChanged(DocumentEditOutcomeInfo outcomeInfo, string masterGridCode, string slaveGridCode, string relation, bool hasFirstTable)
        {
            // Each failed lookup returns silently, so a form without the named grids does nothing.
            // The casts of View to DocumentEditView are not checked and throw if the view has
            // another type.
            if (outcomeInfo == null)
                return;
            var masterControlTest = ((DocumentEditView)outcomeInfo.View).GetControlByCode(masterGridCode);
            var masterTable = masterControlTest as KSGrid2;
            if (masterTable == null)
                return;
            var slaveControlTest = ((DocumentEditView)outcomeInfo.View).GetControlByCode(slaveGridCode);
            var slaveTable = slaveControlTest as KSGrid2;
            if (slaveTable == null)
                return;
            // Nothing happens when the master grid has no active row or the active row is not a
            // data row.
            if (masterTable.MonoGrid.ActiveRow == null || !masterTable.MonoGrid.ActiveRow.IsDataRow)
                return;
            var index = masterTable.MonoGrid.ActiveRow.Index;
            // When no relation is passed, the default condition "link_up=2.link" is used. The
            // condition is resolved against the master grid's active row index, giving a RowFilter
            // expression for the slave table.
            var filter = MacroUtils.GetFilterStringFromCondition(!string.IsNullOrEmpty(relation) ? relation : "link_up=2.link",
                                                        outcomeInfo.Outcome.Data, index, hasFirstTable);
            // The slave table's DefaultView is shared, so this RowFilter also affects anything
            // else bound to that view.
            var dataView = outcomeInfo.Outcome.Data.Tables[slaveTable.Schema.TableName].DefaultView;
            dataView.RowFilter = filter;
            // Rows are topped up only for views that implement IDispenseEditView. For example,
            // with a standard count of 5 and 3 filtered rows, the copy methods run; with 5 or more
            // rows they do not.
            if (outcomeInfo.View is IDispenseEditView && (dataView.Count == 0 || dataView.Count < (outcomeInfo.View as IDispenseEditView).GetStdRowsCount()))
            {
                // The value is the trimmed text after the first '=' in the filter. For example,
                // "link_up = 42" gives "42". A filter without '=' throws IndexOutOfRangeException.
                var value = filter.Split('=')[1].Trim();
                (outcomeInfo.View as IDispenseEditView).CopyStandartData(dataView, value);
                (outcomeInfo.View as IDispenseEditView).CopyData(value);

                // The same filter is assigned again after copying, so the view is rebuilt over the
                // rows the copy methods added or changed.
                dataView.RowFilter = filter;
            }
            // The grid is bound to the filtered view before SetCorrRowsState runs, so that call
            // sees the final rows.
            slaveTable.MonoGrid.DataSource = dataView;
            if (outcomeInfo.View is IDispenseEditView)
                (outcomeInfo.View as IDispenseEditView).SetCorrRowsState();
        }

        /// <summary>
        /// Удалить строки с незаполненными ячейками переданного имени
        /// </summary>
        /// <param name="macro">Макрос</param>
        [Task("Budget.Dispense.DeleteEmptyRows", "DeleteEmptyRows")]
        public void DeleteEmptyRows(MacroSequence macro)
        {
            // X_DSNUM selects the table and X_FIELD names the column. Both are trimmed before use.
            int index = MacroUtils.GetTableIndex(macro.Arguments["X_DSNUM"].ToString().Trim());
            string field = macro.Arguments["X_FIELD"].ToString().Trim();
            // The existence check is built from the untrimmed X_DSNUM as "dsnum.field". If the
            // field is missing, the method returns without calling InvokeStepComplete.
            if(!MacroUtils.IsFieldExist(((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).Outcome.Data, string.Format("{0}.{1}", macro.Arguments["X_DSNUM"], field)))
                return;
            // ToList takes a snapshot of the rows before any are removed, so removing rows does
            // not break the enumeration. Only DBNull counts as empty, so rows with empty strings
            // are kept.
            foreach (var item in ((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).Outcome.Data.Tables[index].Rows.Cast<DataRow>().ToList().Where(dataRow => dataRow[field] == DBNull.Value))
            {
                ((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).Outcome.Data.Tables[index].Rows.Remove(item);
            }
            // Only DispenseEditOutcomeInfo keeps a buffer, so the same rows are cleared there to
            // keep it in step with the table.
            if (macro.DocumentOutcomeInfo is DispenseEditOutcomeInfo)
                ((DispenseEditOutcomeInfo)macro.DocumentOutcomeInfo).DeleteEmptyRowsFromBuffer(index, field);
            ((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).Outcome.Data.AcceptChanges();
            // The macro step is reported complete only after the rows are removed and the changes
            // are accepted.
            MacroFunctionsManager2.InvokeStepComplete(macro);
        }

        /// <summary>
        /// Удалить строки с незаполненными бюджетной классификацией
        /// </summary>
        [Task("Budget.Dispense.DeleteEmptyBKRows", "DeleteEmptyBKRows")]
        public void DeleteEmptyBKRows(MacroSequence macro)
        {
            // The table index comes from X_DSNUM in the same way as in DeleteEmptyRows. No field
            // argument is used here.
            int index = MacroUtils.GetTableIndex(macro.Arguments["X_DSNUM"].ToString().Trim());
            // A default KBKObject serves as the empty classification to compare each row against.
            KBKObject emptyBK = new KBKObject();
            foreach (var item in ((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).Outcome.Data.Tables[index].Rows.Cast<DataRow>().ToList())
            {
                // Which rows count as empty depends on KBKObject.Equals. The loop runs over a
                // ToList snapshot, so removing rows inside it is allowed.
                if (KBKObject.GetBkFromDataRow(item).Equals(emptyBK))
                {
                    ((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).Outcome.Data.Tables[index].Rows.Remove(item);
                }
            }
            ((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).Outcome.Data.AcceptChanges();
            // Changes are accepted before the step completes, so the removals are not kept as
            // pending deletions.
            MacroFunctionsManager2.InvokeStepComplete(macro);
        }
    }
}
