/*
 * Serves a selection view whose nested selections are routed to UniDictItemSelectPresenter, keyed
 * by the relation ID of the request. When values come back for the "UNIDICT_SELECT" relation on an
 * SvodTaskDescription, the first selected value is written into the first row of the model's data.
 * Every selection result, matched or not, is then handed to the view together with the model.
 */
using System;
using Allabex.Core.Collections;
using System.Data;
using Allabex.Core.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Planner;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.DomainModels.Planner;
using Allabex.Svod.Utils.Structures.Dictionary;

namespace Allabex.Svod.DomainPresenters.Presenters.Planner
{
    public class NotCreatedReportsAttributesSelectPresenter : BaseDictionaryPresenterTemplate<INotCreatedReportsAttributesSelectView, NotCreatedReportsAttributesSelectModel>
    {
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), selectingViewEventArgs.RelationID);
        }

        public override void OnValuesSelected(Object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            String relationID = modifyingContext.RelationID;
            if (relationID == "UNIDICT_SELECT")
            {
                if (modifyingContext.Current is SvodTaskDescription)
                {
                    var svodTaskDescription = modifyingContext.Current as SvodTaskDescription;

                    // Owner must be a number followed by "_TEXT": "15_TEXT" becomes 15. A value
                    // that is not numeric after the suffix is removed makes Convert.ToInt32 throw
                    // a FormatException.
                    int UniDictLink = Convert.ToInt32(svodTaskDescription.Owner.Replace("_TEXT", string.Empty));

                    var curTable = SimpleModel.Data;
                    // Only the first data row is edited, and only with the first selected value,
                    // so selectedValues must hold at least one item. A null or empty table skips
                    // the edit without any error.
                    if (curTable != null && curTable.Rows.Count > 0)
                    {
                        DataRow curRow = curTable.Rows[0];
                        SimpleModel.AttributesManager.FillEditRowByUniDictValues(curRow, UniDictLink, selectedValues[0]);
                    }
                }
            }
            // This runs for every relation, so the view also receives selections that were not
            // handled above.
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }
    }
}
