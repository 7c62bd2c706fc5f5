/*
 * Lets a check-sum replacement view pick values from two dictionaries and writes the chosen entry
 * into the row being edited. GetSelectablePresenterKey maps a selection request's relation ID to
 * the dictionary presenter to open. OnValuesSelected uses the same relation ID to decide which
 * columns of the current DataRow to fill from the first selected entry.
 */
using System;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Views.UI.CheckSums;

namespace Allabex.Svod.DomainPresenters.Presenters.CheckSums
{
    [KnownViewType(typeof(ICheckSumsReplaceView))]
    [KnownModelType(typeof(CheckSumsReplaceModel))]
    public class CheckSumsReplacePresenter : BaseSvodSimplePresenter<ICheckSumsReplaceView, CheckSumsReplaceModel >
    {
        /// <summary>
        /// Only "DICTIONARY_FORMS" and "DICTIONARY_UCHR" are handled, and any other relation ID
        /// throws NotImplementedException. The forms key is built from the presenter type alone,
        /// while the organizations key also carries the relation ID.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case "DICTIONARY_FORMS":
                    return new SelectablePresenterKey(
                        typeof(ReportStructDictionaryPresenter));
                case "DICTIONARY_UCHR":
                    return new SelectablePresenterKey(
                        typeof(OrganizationsDictionaryPresenter),
                        selectingViewArgs.RelationID);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// modifyingContext.Current must be a DataRow or the cast throws. Only selectedValues[0] is
        /// read, so an empty selection fails on indexing.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            DataRow workingRow = (DataRow)modifyingContext.Current;
            switch (modifyingContext.RelationID)
            {
                case "DICTIONARY_FORMS":
                    // LINK_FORM goes through Convert.ToInt32, so a non-numeric value throws. CODE
                    // and END_DATE are copied unchanged.
                    workingRow["LINK_FORM_TO"] = Convert.ToInt32(selectedValues[0]["LINK_FORM"]);
                    workingRow["CODE_TO"] = selectedValues[0]["CODE"];
                    workingRow["END_DATE_TO"] = selectedValues[0]["END_DATE"];
                    break;
                case "DICTIONARY_UCHR":
                    workingRow["LINK_ORGANIZATION"] = Convert.ToInt32(selectedValues[0]["LINK_ORGANIZATION"]);
                    workingRow["ORGANIZATION_NAME_SHORT"] = selectedValues[0]["NAME_SHORT"];
                    break;
            }

            // EndEdit runs for every relation ID, including one matched by no case, and commits
            // whatever edit is pending on the row.
            workingRow.EndEdit();
        }
    }
}
