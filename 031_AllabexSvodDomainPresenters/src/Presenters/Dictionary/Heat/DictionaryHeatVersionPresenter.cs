/*
 * Presenter for the DictionaryHeatVersionModel dictionary on the shared template, with two
 * pickers: TarifType picks from the tariff dictionary and Variant from the variant dictionary.
 * OnValuesSelected copies the picked entry's LINK_DICTION_ROW and CODE into the matching link and
 * code columns of the current row. Other relations go to the base handling, and the view is told
 * of every selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.Views.UI.Dictionary.Heat;
using Allabex.Svod.DomainModels.Dictionary.Heat;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat
{
    /// <summary>Презентер справочника "Версии"</summary>
    public class DictionaryHeatVersionPresenter : BaseDictionaryPresenterTemplate<IDictionaryHeatVersionView, DictionaryHeatVersionModel>    
    {
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // Only TarifType and Variant are routed here; every other relation ID uses the
            // template's key.
            switch (selectingViewArgs.RelationID)
            {
                case "TarifType":
                    return new SelectablePresenterKey(typeof(DictionaryHeatTarifPresenter));
                case "Variant":
                    return new SelectablePresenterKey(typeof(DictionaryHeatVariantPresenter));

                default:
                    return base.GetSelectablePresenterKey(selectingViewArgs);
            }
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, Allabex.Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case "TarifType":
                    {
                        // Current is converted to the row index in the model table, and only the
                        // first selected entry is read. Just the link and code are copied; no name
                        // column is set.
                        var row = SimpleModel.Data.Rows[Convert.ToInt32(modifyingContext.Current)];
                        row["LINK_TARIF"] = selectedValues[0]["LINK_DICTION_ROW"];
                        row["CODE_TARIF"] = selectedValues[0]["CODE"];                        
                        // EndEdit commits the two copied columns to the row.
                        row.EndEdit();
                    }
                    break;
                case "Variant":
                    {
                        var row = SimpleModel.Data.Rows[Convert.ToInt32(modifyingContext.Current)];
                        row["LINK_VARIANT"] = selectedValues[0]["LINK_DICTION_ROW"];
                        row["CODE_VARIANT"] = selectedValues[0]["CODE"];
                        row.EndEdit();
                    }
                    break;                    

                default:
                    // Unknown relations go to the template's own handler first, and the view
                    // update below follows it.
                    base.OnValuesSelected(sender, selectedValues, modifyingContext);
                    break;
            }
            // Reached for every relation ID, so in the default case the view gets the selection
            // after the base handler has already run.
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }
    }
}
