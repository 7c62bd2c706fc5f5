/*
 * Writes values picked in a selection dialog into the row that is active in the view of the EOD
 * report-code dictionary, then passes the selection on to the base presenter. The relation id
 * decides which columns are filled. A report-generator pick sets FORM_CODE, and only when the
 * context's current object is an SvodTaskDescription. A nomenclature-form pick sets PID and
 * NUM_CODE.
 */
using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    /// <summary>
    /// Представление Модели словаря Коды отчетов ЭОД 
    /// </summary>
    public class DictionaryEODMskEarcPresenter:BaseDictionaryPresenterTemplate<IDictionaryEODMskEarcView, DictionaryEODMskEarcModel>
    {
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            var relationId = modifyingContext.RelationID;

            // An unmatched relation id writes nothing, but the selection still reaches the base
            // call at the end.
            switch (relationId)
            {
                case "REPORT_GENERATOR":
                    // For report-generator picks the row is left untouched unless the context's
                    // current object is an SvodTaskDescription.
                    if (modifyingContext.Current is SvodTaskDescription)
                    {
                        // A null ActiveRowLink means no row is active, so nothing is written.
                        if (View.ActiveRowLink != null)
                        {
                            var row = SimpleModel.GetRecord((int)View.ActiveRowLink);
                            if (row != null)
                            {
                                // Only the first selected value is used, so at least one value
                                // must be selected here.
                                row["FORM_CODE"] = selectedValues[0]["CODE"];
                                // EndEdit ends the edit on the row so the new FORM_CODE is
                                // applied.
                                row.EndEdit();
                            }
                        }
                    }
                    break;
                case "SVOD_NOMENCLATURE_MSKEARC_FORM":
                    if (View.ActiveRowLink != null)
                    {
                        var row = SimpleModel.GetRecord((int)View.ActiveRowLink);
                        if (row != null)
                        {
                            // PID and NUM_CODE both come from the same first pick, whose CODE
                            // lands in NUM_CODE.
                            row["PID"]     = selectedValues[0]["PID"];
                            row["NUM_CODE"] = selectedValues[0]["CODE"];
                            row.EndEdit();
                        }
                    }
                    break;
            }            
            // The base handler runs for every relation id, including ones handled above.
            base.OnValuesSelected(sender, selectedValues, modifyingContext);
        }
    }
}
