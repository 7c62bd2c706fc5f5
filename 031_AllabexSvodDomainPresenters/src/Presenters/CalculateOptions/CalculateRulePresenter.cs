/*
 * Edits a single calculation rule in a popup. GetSelectablePresenterKey routes each pick list to a
 * presenter: forms, table rows and row codes, rule groups, or table and column names.
 * OnValuesSelected writes the pick into the current row: the form link with its GetFormInfo text,
 * a row code, a row group code, or for anything else every column of the first selected item
 * copied by name. After a save, ModifyGroup on the model runs and the view refilters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Exceptions;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.CalculateOptions;
using Allabex.Svod.DomainModels.ReportStruct;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.CalculateOptions;

namespace Allabex.Svod.DomainPresenters.Presenters.CalculateOptions
{
    /// <summary>
    /// Попап правила
    /// </summary>
    public class CalculateRulePresenter : BaseSvodSimplePresenter<ICalculateRuleView, CalculateRuleModel>
    {
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {

            var relationID = (selectingViewArgs as SelectingViewEventBaseArgs).RelationID;
            switch (relationID)
            {
                case "DICTIONARY_FORMS":
                    return new SelectablePresenterKey(typeof(ReportStructDictionaryPresenter));

                // Three relations share the universal item picker. Only row_code and rowg_code
                // have their own branch in OnValuesSelected, so DICTIONARY_TABLE_ROWS falls to the
                // default copy.
                case "DICTIONARY_TABLE_ROWS":
                case "row_code":
                case "rowg_code":
                    return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter));

                // Предоставление по «Группа правил» справочника «Правила расчётов»
                case "CHECK_SUMS_GROUPS":
                    // Only this relation passes its own ID as the second argument of the key.
                    return new SelectablePresenterKey(typeof(ReportStructGroupsDictionaryPresenter), relationID);

                case "table_name":
                case "col_name":
                    return new SelectablePresenterKey(typeof(AnyListPresenter));

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Действия после выбора элементов из формы выбора
        /// </summary>
        /// <param name="sender">Источник</param>
        /// <param name="selectedValues">Выбранные значения</param>
        /// <param name="modifyingContext">Модифицируемый контекст</param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // The cast throws unless the context holds the DataRow itself.
            var curModifyingContext = (DataRow)modifyingContext.Current;
            string relationID = modifyingContext.RelationID;
            switch (relationID)
            {
                case "DICTIONARY_FORMS":
                    var linkForm = Convert.ToInt32(selectedValues[0]["LINK_FORM"]);
                    curModifyingContext["LINK_FORM"] = linkForm;
                    curModifyingContext["FORM_CODE"] = CalculateAddrBookPresenter.GetFormInfo(selectedValues);
                    break;

                case "row_code":
                    // Only the CODE value of the first selected item is kept; any further selected
                    // items are ignored.
                    curModifyingContext["ROW_CODE"] = selectedValues[0]["CODE"];
                    break;

                case "rowg_code":
                    curModifyingContext["ROWG_CODE"] = selectedValues[0]["CODE"];
                    break;

                default:
                    // Each key of the first selected item must match a row column, or the
                    // assignment throws. This branch serves CHECK_SUMS_GROUPS, table_name,
                    // col_name and DICTIONARY_TABLE_ROWS.
                    foreach (KeyValuePair<string, object> valueToSelect in selectedValues[0])
                    {
                        curModifyingContext[valueToSelect.Key] = valueToSelect.Value;
                    }
                    break;

            }
            curModifyingContext.EndEdit();
        }

        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            base.OnSaved(sender, args);
            // ModifyGroup and ReFilter run only after the base save handling has returned, in this
            // order.
            SimpleModel.ModifyGroup();
            View.ReFilter();
        }
    }
}
