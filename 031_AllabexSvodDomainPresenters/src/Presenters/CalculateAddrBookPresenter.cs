/*
 * Lets the calculation address book view pick a form or an organization from a dictionary and
 * writes the chosen values into the row being edited. GetSelectablePresenterKey maps a relation ID
 * to the dictionary presenter to open. OnValuesSelected copies fields from the first selected item
 * into the current DataRow under the same relation ID. GetFormInfo builds a form's display text
 * and is also called by other presenters.
 */
namespace Allabex.Svod.DomainPresenters.Presenters
{
    using System;
    using System.Data;
    using Allabex.Core.Collections;
    using Allabex.Core.DomainControllers.Abstract.Select;
    using Allabex.Core.DomainModels;
    using Allabex.Core.Views.Events;
    using Allabex.Svod.DomainModels;
    using Allabex.Svod.DomainObjects.ModelIdentifiers;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
    using Allabex.Svod.Utils.Constants;
    using Allabex.Svod.Views.UI;

    public class CalculateAddrBookPresenter : BaseSvodSimplePresenter<ICalculateAddrBookView, CalculateAddrBookModel>
    {
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                // Form selection opens the dictionary presenter under the key REPORT_GENERATOR
                // instead of the relation ID itself. Any relation ID not listed throws
                // NotImplementedException.
                case "DICTIONARY_FORMS":
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), "REPORT_GENERATOR");

                case "DICTIONARY_UCHR":
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), selectingViewArgs.RelationID);

                default:
                    {
                        throw new NotImplementedException();
                    }
            }
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // Only the first selected item is read. The current item must be a DataRow, or the
            // cast throws.
            var row = (DataRow)modifyingContext.Current;
            switch (modifyingContext.RelationID)
            {
                case "DICTIONARY_FORMS":

                    row["LINK_FORM"] = Convert.ToInt32(
                        selectedValues[0]["LINK_FORM"]);
                    row["FORM_CODE"] = GetFormInfo(selectedValues);

                    break;
                case "DICTIONARY_UCHR":

                    row["LINK_ORGANIZATION"] = Convert.ToInt32(
                        selectedValues[0]["LINK_ORGANIZATION"]);
                    row["ORGANIZATION_NAME_SHORT"] = selectedValues[0]["NAME_SHORT"];

                    break;
            }

            // EndEdit runs for every relation, including one that matches no case and changes
            // nothing.
            row.EndEdit();
        }

        /// <summary>
        /// Example: CODE "0503", BEGIN_DATE 01.01.2020, END_DATE DBNull and NAME "Balance" give
        /// "0503 (01.01.2020 - не закрыта) - Balance". BEGIN_DATE must hold a DateTime; a DBNull
        /// there throws on the cast.
        /// </summary>
        public static string GetFormInfo(DictionaryList selectedValues)
        {
            return string.Concat(
                selectedValues[0]["CODE"],
                " (",
                ((DateTime)selectedValues[0]["BEGIN_DATE"]).ToString("dd.MM.yyyy"),
                " - ",
                selectedValues[0]["END_DATE"] == DBNull.Value ? "не закрыта" : ((DateTime)selectedValues[0]["END_DATE"]).ToString("dd.MM.yyyy"),
                ") - ",
                selectedValues[0]["NAME"]);
        }
    }
}
