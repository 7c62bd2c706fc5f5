/*
 * Links records of this dictionary to a budget and organisation from the budget hierarchy, or to a
 * form from the form-group dictionary. GetSelectablePresenterKey picks which presenter opens for a
 * given relation. OnValuesSelected then receives the chosen record and writes its link and display
 * columns into the target rows, before handing control to the base class. Relations not handled
 * here fall through to the base class in both methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Core.Collections;
using System.Data;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    public class DictionaryNPAForm6_7_243NPresenter : BaseDictionaryPresenterTemplate<IDictionaryNPAForm6_7_243NView, DictionaryNPAForm6_7_243NModel>
    {
        #region Методы
        /// <summary>
        /// Maps the relation being edited to the presenter that lets the user pick a value; the
        /// relation ID is matched as a literal string.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case "BUDGET_HIERARCHY":
                    // The budget hierarchy opens read-only (View mode) in a full frame, so picking
                    // from it cannot edit it.
                    return new SelectablePresenterKey(typeof(BudgetHierarchyPresenter), "BUDGET_HIERARCHY",
                       new BudgetHierarchyIdentifier() { OpenMode = Utils.Enums.BaseDictionaryOpenMode.View },
                       new FrameContext(FrameType.Full));
                case "DICTIONARY_FORM_GROUP":
                    return new SelectablePresenterKey(typeof(ReportStructGroupsDictionaryPresenter), "DICTIONARY_FORM_GROUP");
                default:
                    return base.GetSelectablePresenterKey(selectingViewArgs);
            }
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // Checked rows in the view are the targets, so one pick can fill several rows at once.
            List<DataRow> changedDataRows = this.View.GetCheckedRows(false);

            // With nothing checked, only the current record is updated, looked up by
            // modifyingContext.Current converted to an int.
            if (!changedDataRows.Any())
                changedDataRows = new List<DataRow>() { this.SimpleModel.GetRecord(Convert.ToInt32(modifyingContext.Current)) };

            switch (modifyingContext.RelationID)
            {  
                // In both cases only the first selected value is used, even if several were
                // returned.
                case BudgetHierarchyIdentifierConstants.CONTEXT_KEY:
                    foreach (DataRow dataRow in changedDataRows)
                    {
                        dataRow[DictionaryNPAForm6_7_243NModel.CommonConstants.COLUMN_NAME_LINK_BUDGET] = selectedValues[0][BudgetHierarchyIdentifierConstants.COLUMN_NAME_LINK_BUDGET];
                        // Display text is "[code] name", so code 0101 and name Town gives "[0101]
                        // Town", while the link column holds the key.
                        dataRow[DictionaryNPAForm6_7_243NModel.CommonConstants.COLUMN_NAME_NPA_BUDGET] = 
                            string.Format("[{0}] {1}", selectedValues[0][BudgetHierarchyIdentifierConstants.COLUMN_NAME_BUDGET_CODE], 
                            selectedValues[0][BudgetHierarchyIdentifierConstants.COLUMN_NAME_BUDGET_NAME]);
                        dataRow[DictionaryNPAForm6_7_243NModel.CommonConstants.COLUMN_NAME_LINK_ORGANIZATION] = selectedValues[0][BudgetHierarchyIdentifierConstants.COLUMN_NAME_LINK_ORGANIZATION];
                        dataRow[DictionaryNPAForm6_7_243NModel.CommonConstants.COLUMN_NAME_NPA_ORGANIZATION] =
                            string.Format("[{0}] {1}", selectedValues[0][BudgetHierarchyIdentifierConstants.COLUMN_NAME_ORGANIZATION_CODE],
                            selectedValues[0][BudgetHierarchyIdentifierConstants.COLUMN_NAME_ORGANIZATION_NAME]);
                        // Commits the pending edit on the row before the next row is processed.
                        dataRow.EndEdit();
                    }
                break;
                // Fills the form link from the group's primary key and the form text in the same
                // "[code] name" style.
                case DictionaryFormGroupIdentifierConstants.CONTEXT_KEY:
                    foreach (DataRow dataRow in changedDataRows)
                    {
                        dataRow[DictionaryNPAForm6_7_243NModel.CommonConstants.COLUMN_NAME_LINK_FORM] = selectedValues[0][DictionaryFormGroupIdentifierConstants.COLUMN_NAME_PRIMARY_KEY_VALUE];
                        dataRow[DictionaryNPAForm6_7_243NModel.CommonConstants.COLUMN_NAME_NPA_FORM] =
                            string.Format("[{0}] {1}", selectedValues[0][DictionaryFormGroupIdentifierConstants.COLUMN_NAME_CODE],
                            selectedValues[0][DictionaryFormGroupIdentifierConstants.COLUMN_NAME_NAME]);
                        dataRow.EndEdit();
                    }
                break;
            }
            // Runs after the rows are written and is reached even when no case matched, in which
            // case no row is changed.
            base.OnValuesSelected(sender, selectedValues, modifyingContext);
        }
        #endregion
    }
}
