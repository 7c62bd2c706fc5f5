/*
 * Edits the settings of one form option. The user picks a form from a dictionary, and the
 * presenter writes its link and description into the current row and gives the link to the model.
 * Only the DICTIONARY_FORMS relation can open a picker; any other relation ID throws
 * NotImplementedException. After each save the model is asked to update its referenced row.
 */
namespace Allabex.Svod.DomainPresenters.Presenters
{
    using System.Data;
    using Allabex.Core.Collections;
    using Allabex.Core.DomainModels;
    using Allabex.Svod.DomainControllers.Abstract.Presenters;
    using Allabex.Svod.DomainModels;
    using Allabex.Svod.DomainObjects.ModelIdentifiers;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
    using Allabex.Svod.Utils.Constants;
    using Allabex.Svod.Views.UI;
    using Core.DomainControllers.Abstract.Select;
    using Core.Views.Events;
    using Core.DomainControllers.Abstract.Events.CompleteEventArgs;
    using System;

    public class CalculateFormOptSettingsPresenter : BaseSvodSimplePresenter<ICalculateFormOptSettingsView, CalculateFormOptSettingsModel>
    {
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            var r = selectingViewArgs.RelationID;
            
            switch (r)
            {
                case "DICTIONARY_FORMS":
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), "REPORT_GENERATOR");

                default:
                    {
                        throw new NotImplementedException();
                    }
            }
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            var row = (DataRow)modifyingContext.Current;

            var r = modifyingContext.RelationID;
            
            switch (r)
            {
                case "DICTIONARY_FORMS":
                    
                    // The form link goes into LINK_FORM and also into SimpleModel.SetFormLink, so
                    // the row and the model hold the same value.
                    var form = Convert.ToInt32(selectedValues[0]["LINK_FORM"]);

                    row["LINK_FORM"] = form;
                    // The display text comes from CalculateAddrBookPresenter.GetFormInfo and is
                    // stored in CODE here, not in FORM_CODE.
                    row["CODE"] = CalculateAddrBookPresenter.GetFormInfo(selectedValues);

                    SimpleModel.SetFormLink(form);

                break;
                
                default:
                    // For other relations, each key of the first selected item is copied into the
                    // row column of the same name. A key with no matching column throws.
                    foreach (var pair in selectedValues[0])
                    {
                        row[pair.Key] = pair.Value;
                    }
                    break;
            }

            row.EndEdit();
        }

        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            base.OnSaved(sender, args);

            // ModifyRefRow runs after the base save handling, so it sees whatever state
            // base.OnSaved leaves behind.
            SimpleModel.ModifyRefRow();
        }
    }
}
