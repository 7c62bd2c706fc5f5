/*
 * Edits one form's settings in a calculation plan. Form selection is served by
 * ReportStructDictionaryPresenter with the key REPORT_GENERATOR. The chosen form's link and its
 * GetFormInfo text go into the current row, and the link is also handed to
 * SimpleModel.SetFormLink. Other relations copy every selected column into the row by name. After
 * a save, ModifyRefRow on the model runs once the base handling has finished.
 */
using System;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Exceptions;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.CalculateOptions;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.CalculateOptions;
using System.Data;

namespace Allabex.Svod.DomainPresenters.Presenters.CalculateOptions
{
    /// <summary>
    /// Презентер настройки формы в плане расчета
    /// </summary>
    public class CalculateFormOptSettingsPresenter : BaseSvodSimplePresenter<ICalculateFormOptSettingsView, CalculateFormOptSettingsModel>
    {
        public override SelectablePresenterKey GetSelectablePresenterKey(Allabex.Core.Views.Events.SelectingViewEventArgs selectingViewArgs)
        {
            // Only DICTIONARY_FORMS is resolved here; every other relation throws
            // NotImplementedException.
            string relationID = (selectingViewArgs as SelectingViewEventBaseArgs).RelationID;
            if (relationID == "DICTIONARY_FORMS")
            {
                return new SelectablePresenterKey(typeof(ReportStructDictionaryPresenter), "REPORT_GENERATOR");
            }
            throw new NotImplementedException();
        }

        public override void OnValuesSelected(object sender, Allabex.Core.Collections.DictionaryList selectedValues, Allabex.Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            // The context must hold the DataRow itself. Unlike CalculateAddrBookPresenter, there
            // is no lookup by string key, so any other object makes the cast throw.
            var row = (DataRow)modifyingContext.Current;
            string relationID = modifyingContext.RelationID;
            if (relationID == "DICTIONARY_FORMS")
            {
                var linkForm = Convert.ToInt32(selectedValues[0]["LINK_FORM"]);
                row["LINK_FORM"] = linkForm;
                row["CODE"] = CalculateAddrBookPresenter.GetFormInfo(selectedValues);
                SimpleModel.SetFormLink(linkForm);
            }
            else
            {
                foreach (var valueToSelect in selectedValues[0])
                {
                    // Each key of the first selected item must name a column of the row, or the
                    // assignment throws.
                    row[valueToSelect.Key] = valueToSelect.Value;
                }
            }
            row.EndEdit();
        }


        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            base.OnSaved(sender, args);
            SimpleModel.ModifyRefRow();
        }
    }
}
