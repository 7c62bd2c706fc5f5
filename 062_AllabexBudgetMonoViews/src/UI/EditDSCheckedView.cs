/*
 * After a document edit form loads, it matches each parent row in an EditDSCheckedIdentifier to a
 * child row in the data table for the identifier's order. It copies the listed fields between each
 * matched pair, then marks rows in that order's grid using the identifier's CheckedLinks.
 * Configuration gaps are logged through ErrorHelper instead of thrown. Errors on a single row are
 * caught and logged, so the remaining rows are still processed.
 */
using System;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
using Allabex.Core.Utils;
using Allabex.Meta.MonoViews.KSControls;
using Alias = Allabex.Core.DomainObjects.ObjectAliases.Alias;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoViews.Controls;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Budget.MonoViews.UI
{
    public class EditDSCheckedView : DocumentEditView, Budget.Views.IEditDSCheckedView
    {
        public EditDSCheckedView() : base()
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            // The base load runs first, before the grid and alias lookups below.
            base.OnLoad(e);

            EditDSCheckedIdentifier identifier = OutcomeInfo.OutcomeIdentifier as EditDSCheckedIdentifier;
            if (identifier != null && identifier.CheckedLinks != null)
                if (OutcomeInfo is DocumentEditOutcomeInfo)
                {
                    KSGrid2 grid = GetGridControlByAlias(identifier.Order);

                    Alias alias = ((DocumentOutcomeInfo)(DocumentEditOutcomeInfo)OutcomeInfo).DocumentSettings.ObjectAliases.
                        GetAliasByOrder(identifier.Order);
                    // A missing alias is only logged. The null check that follows then skips all
                    // the copying and marking.
                    if (alias == null)
                        ErrorHelper.LogError(string.Format("Ошибка в OA для объекта {0}. Невозможно определить ключевое поле для подчиненного документа в EditDSChecked",
                            identifier.ObjectCode));
                    if (alias != null)
                    {
                        string childField = ((DocumentOutcomeInfo)(DocumentEditOutcomeInfo)OutcomeInfo).DocumentSettings.ObjectAliases.GetAliasByName(alias.Name).KeyField;
                        // Both empty-key checks only log. The combined condition below is what
                        // actually stops the work, and it also requires the grid to exist.
                        if (string.IsNullOrEmpty(childField))
                            ErrorHelper.LogError(string.Format("Ошибка в задании OA для объекта {0}. Пустое ключевое поле для подчиненного документа в EditDSChecked",
                                identifier.ObjectCode));
                        if (string.IsNullOrEmpty(identifier.ParentKeyField))
                            ErrorHelper.LogError(string.Format("Ошибка в задании OA для объекта {0}. Пустое ключевое поле для родительского документа в EditDSChecked",
                                identifier.FilterData.DocCode));
                        if (grid != null && !string.IsNullOrEmpty(childField) && !string.IsNullOrEmpty(identifier.ParentKeyField))
                        {
                            // The key is stored on the identifier so the row filter below and any
                            // later user of the identifier see the same child key field.
                            identifier.ChildKeyField = childField;
                            foreach (System.Data.DataRow row in identifier.ParentDataRows)
                            {
                                try
                                {
                                    // The filter has the form "key=value". For example, with child
                                    // key "ID" and a parent value of 42, it becomes "ID=42". The
                                    // value is inserted as its raw text.
                                    System.Data.DataRow[] childRows = ((DocumentEditOutcomeInfo)OutcomeInfo).Outcome.Data.Tables[MacroUtils.GetTableIndex(identifier.Order)]
                                        .Select(string.Format("{0}={1}", identifier.ChildKeyField, row[identifier.ParentKeyField]));
                                    // Fields are copied only when exactly one child row matches.
                                    // Zero or several matches leave the row unchanged.
                                    if (childRows.Length == 1)
                                    {
                                        MacroUtils.KSCopyData(row, childRows[0], identifier.DestFields, identifier.SrcFields);
                                    }
                                }
                                catch (Exception exc)
                                {
                                    // The catch sits inside the loop, so one failing row is logged
                                    // and the loop moves on to the next parent row.
                                    ErrorHelper.LogError("Ошибка копирования строки в EditDSChecked", exc);
                                }
                            }
                            try
                            {
                                string editDsIdColumn = "checked";
                                // The grid, the "checked" column name, the child key field and the
                                // CheckedLinks array are passed together. A failure here is logged
                                // without undoing the copies made above.
                                GridUtils.SetCheckedRows(grid.MonoGrid, editDsIdColumn, childField, identifier.CheckedLinks.ToArray());
                            }
                            catch (Exception exc)
                            {
                                ErrorHelper.LogError("Ошибка простановки отмеченных в EditDSChecked", exc);
                            }
                        }
                    }
                }
        }
    }
}
