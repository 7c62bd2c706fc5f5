/*
 * Dictionary presenter for chains of heat prikaz records, where each row pairs an old prikaz with
 * a new one. For the NumberNew and NumberOld relations, GetSelectablePresenterKey names
 * DictionaryHeatPrikazPresenter as the picker. OnValuesSelected then copies the picked record's
 * link, number and date into the matching _NEW or _OLD columns of the edited row and passes the
 * selection on to the view. The OPEN_OLD_PRIKAZ and OPEN_NEW_PRIKAZ operations open the linked
 * prikaz in DictionaryHeatPrikazEditPresenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Allabex.Svod.DomainModels.Dictionary.Heat;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.Heat;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Heat;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Collections;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.Views.Events;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Views.Events;
namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat
{
    public class DictionaryHeatPrikazChainPresenter :
   BaseDictionaryPresenterTemplate<IDictionaryHeatPrikazChainView, DictionaryHeatPrikazChainModel>
    {
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // These relation IDs must match the cases in OnValuesSelected; any other relation gets
            // null.
            switch (selectingViewArgs.RelationID)
            {
                case "NumberNew":
                case "NumberOld":
                    {
                        return new SelectablePresenterKey(typeof(DictionaryHeatPrikazPresenter));
                    }
                default:
                    {
                        return null;
                    }
            }
        }

        public override void OnValuesSelected(object sender, Allabex.Core.Collections.DictionaryList selectedValues, Allabex.Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case "NumberNew":
                    {
                        // Current is converted to a row index into the model's Data table, and
                        // only the first selected record is read, so the selection must hold at
                        // least one entry. For example, Current 3 with a picked record whose
                        // NUMBER is 15 writes 15 into NUMBER_NEW of row 3.
                        var dataRow = SimpleModel.Data.Rows[Convert.ToInt32(modifyingContext.Current)];
                        dataRow["LINK_PRIKAZ_NEW"] = selectedValues[0]["LINK_PRIKAZ"];
                        dataRow["NUMBER_NEW"] = selectedValues[0]["NUMBER"];
                        dataRow["DATE_NEW"] = selectedValues[0]["DATE"];
                        // EndEdit closes the three column writes as one row edit before the view
                        // is told of the selection.
                        dataRow.EndEdit();
                        break;
                    }
                case "NumberOld":
                    {
                        // Same as the NumberNew case, but it fills LINK_PRIKAZ_OLD, NUMBER_OLD and
                        // DATE_OLD instead.
                        var dataRow = SimpleModel.Data.Rows[Convert.ToInt32(modifyingContext.Current)];
                        dataRow["LINK_PRIKAZ_OLD"] = selectedValues[0]["LINK_PRIKAZ"];
                        dataRow["NUMBER_OLD"] = selectedValues[0]["NUMBER"];
                        dataRow["DATE_OLD"] = selectedValues[0]["DATE"];
                        dataRow.EndEdit();
                        break;
                    }
            }

            // Runs after the switch for every relation, including ones with no case above, so the
            // view receives each selection result.
            this.View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }



        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                
                // Both codes run the same code and open only ObjectLinks[0], so the list must hold
                // at least one link and any further links are not used.
                case "OPEN_OLD_PRIKAZ":
                case "OPEN_NEW_PRIKAZ":
                    {
                        // Opened with no frame context and no initial view state, unlike the
                        // filtered dictionary openings in the other presenters here.
                        DomainProvider.ResolvePresenter<DictionaryHeatPrikazEditPresenter>(DataSource,
                            new HeatPrikazIdentifier() { LinkPrikaz = args.ObjectLinks[0] }, null)
                            .BeginOpen(null);

                        break;
                    }

                default:
                    {
                        base.BackgroundOperation(args);
                        break;
                    }
            }
        }

    }
} ///namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat
