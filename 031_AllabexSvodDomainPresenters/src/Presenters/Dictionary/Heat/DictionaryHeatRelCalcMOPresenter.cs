/*
 * Presenter for the link between calculations and MO entries, built on the shared dictionary
 * template. When the view asks to pick a value for a relation, GetSelectablePresenterKey names the
 * dictionary presenter to pick from. OnValuesSelected then copies the picked entry's link, code
 * and name columns into the grid row being edited, and passes the selection on to the view.
 */
using System;
using System.Linq;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.DomainModels.Dictionary.Heat;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Views.UI.Dictionary.Heat;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Core.DomainControllers.Abstract.Events;
using Allabex.Core.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat
{
    
    /// <summary>Связка расчетов и МО для подразделения</summary>
    public class DictionaryHeatRelCalcMOPresenter : BaseDictionaryPresenterTemplate<IDictionaryHeatRelCalcMOView, DictionaryHeatRelCalcMOModel>
    {    

        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // Only DICTIONARY_HEAT_CALC and Mo get their own pickers here; any other relation ID
            // is resolved by the base template.
            switch (selectingViewArgs.RelationID)
            {
                case "DICTIONARY_HEAT_CALC":
                    return new SelectablePresenterKey(typeof(DictionaryHeatCalcPresenter));
                case "Mo":
                    return new SelectablePresenterKey(typeof(DictionaryHeatMOPresenter));

                default:
                    return base.GetSelectablePresenterKey(selectingViewArgs);
            }
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, Allabex.Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case "DICTIONARY_HEAT_CALC":
                    {
                        // Current is converted to an int and used as the row index into the model
                        // table. Only the first selected entry is read, so a multi-selection
                        // copies just its first item; the calculation picker also supplies
                        // CODE_TARIF.
                        var row = SimpleModel.Data.Rows[Convert.ToInt32(modifyingContext.Current)];
                        row["LINK_CALC"] = selectedValues[0]["LINK_DICTION_ROW"];
                        row["CODE_CALC"] = selectedValues[0]["CODE"];
                        row["CODE_TARIF"] = selectedValues[0]["CODE_TARIF"];
                        row["NAME_CALC"] = selectedValues[0]["NAME"];
                        // EndEdit commits the copied calculation columns to the row.
                        row.EndEdit();
                    }
                    break;
                case "Mo":
                    {
                        var row = SimpleModel.Data.Rows[Convert.ToInt32(modifyingContext.Current)];
                        row["LINK_MO"] = selectedValues[0]["LINK_DICTION_ROW"];
                        row["CODE_MO"] = selectedValues[0]["CODE"];
                        // For Mo the name column is taken from COL1 of the picked entry, not from
                        // a NAME column.
                        row["NAME_MO"] = selectedValues[0]["COL1"];            
                        row.EndEdit();
                    }
                    break;
            }
            // Runs for every relation, including IDs with no case above, whose rows are left
            // unchanged.
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }
    }
}
