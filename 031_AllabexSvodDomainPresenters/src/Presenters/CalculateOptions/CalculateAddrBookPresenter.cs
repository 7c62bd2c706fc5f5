/*
 * Drives the address book of a calculation plan. It maps a selection relation to the dictionary
 * presenter that offers values, then writes the chosen values into rows of SimpleModel.Data. A
 * form pick fills the current row with the form link and a display string from GetFormInfo, which
 * the form settings and rule presenters also use. An organization pick fills the current row from
 * the first item and appends a row for each further item. The view is notified last.
 */
using System;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Exceptions;
using Allabex.Svod.DomainModels.CalculateOptions;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.CalculateOptions;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.CalculateOptions
{
    /// <summary>
    /// Предетер книги адресов для плана расчета
    /// </summary>
    public class CalculateAddrBookPresenter : BaseDictionaryPresenterTemplate<ICalculateAddrBookView, CalculateAddrBookModel>
    {

        /// <summary>
        /// Only DICTIONARY_FORMS and DICTIONARY_UCHR are resolved; any other relation throws
        /// NotImplementedException. If the argument is not a SelectingViewEventBaseArgs, curEvtArgs
        /// is null and reading RelationID fails.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(Core.Views.Events.SelectingViewEventArgs selectingViewArgs)
        {
            var curEvtArgs = selectingViewArgs as Core.Views.Events.SelectingViewEventBaseArgs;
            switch (curEvtArgs.RelationID)
            {
                case "DICTIONARY_FORMS":
                    return new SelectablePresenterKey(typeof(ReportStructDictionaryPresenter));

                case "DICTIONARY_UCHR":
                    return new SelectablePresenterKey(typeof(OrganizationsDictionaryPresenter));

            }
            throw new NotImplementedException();
        }

        public static string GetFormInfo(DictionaryList selectedValues)
        {
            // Uses only the first selected item: CODE, then BEGIN_DATE and END_DATE as dd.MM.yyyy
            // in parentheses, then NAME. An END_DATE of DBNull is shown as the fixed "не закрыта"
            // text instead of a date.
            return selectedValues[0]["CODE"] + " (" + ((DateTime)selectedValues[0]["BEGIN_DATE"]).ToString("dd.MM.yyyy") + " - " +
                (selectedValues[0]["END_DATE"] == DBNull.Value ? "не закрыта" : ((DateTime)selectedValues[0]["END_DATE"]).ToString("dd.MM.yyyy")) + ") - " +
                selectedValues[0]["NAME"];
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // The context carries either the DataRow itself or a string key. With a key, the row
            // is looked up through SimpleModel.FindDataRow.
            var curModifyingContext = modifyingContext.Current as DataRow;
            if (curModifyingContext == null)
            {
                string keyString = modifyingContext.Current as string;
                curModifyingContext = SimpleModel.FindDataRow(keyString);
            }

            switch (modifyingContext.RelationID)
            {
                case "DICTIONARY_FORMS":

                    curModifyingContext["LINK_FORM"] = Convert.ToInt32(selectedValues[0]["LINK_FORM"]);
                    curModifyingContext["FORM_CODE"] = GetFormInfo(selectedValues);
                    break;

                case "DICTIONARY_UCHR":

                    curModifyingContext["LINK_ORGANIZATION"] = Convert.ToInt32(selectedValues[0]["LINK_ORGANIZATION"]);
                    curModifyingContext["ORGANIZATION_NAME_SHORT"] = selectedValues[0]["NAME_SHORT"];

                    // Starts at 1 because item 0 already went into the current row. Picking three
                    // organizations edits one row and adds two new ones.
                    for (int i = 1; i < selectedValues.Count; i++)
                    {
                        DataRow newRow = SimpleModel.Data.NewRow();
                        newRow["LINK_ORGANIZATION"] = Convert.ToInt32(selectedValues[i]["LINK_ORGANIZATION"]);
                        newRow["ORGANIZATION_NAME_SHORT"] = selectedValues[i]["NAME_SHORT"];
                        SimpleModel.Data.Rows.Add(newRow);
                        newRow.EndEdit();
                    }

                    break;
                default:
                    break;
            }
            // Ends the pending edit on the modified row for every relation, including the default
            // branch, before the view is given the selection and the model.
            curModifyingContext.EndEdit();
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }
    }
}
