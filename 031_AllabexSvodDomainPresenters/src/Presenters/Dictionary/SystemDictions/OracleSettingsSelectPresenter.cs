/*
 * Routes lookup requests from a dictionary grid to the matching picker presenter and writes the
 * picked values back into the model. GetSelectablePresenterKey chooses a picker from the relation
 * ID of the requesting column. OnValuesSelected later receives that picker's results under the
 * same relation ID, fills the current row and passes the model to the view.
 */
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.Utils;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Collections;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using System;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    public class OracleSettingsSelectPresenter : BaseDictionaryPresenterTemplate<IOracleSettingsSelectView, OracleSettingsSelectModel>
    {
        /// <summary>
        /// Any relation ID other than FORM_CODE and LINK_ORGANIZATION returns null, so only those
        /// two columns get a picker.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case "FORM_CODE":
                    return new SelectablePresenterKey(typeof(ReportStruct.ReportStructDictionaryPresenter), FrameType.EMBEDDED);
                case "LINK_ORGANIZATION":
                    // The hierarchy picker opens as a separate form, set to today's date with
                    // versions shown.
                    return new SelectablePresenterKey(typeof(BudgetHierarchyPresenter),
                                                      "BUDGET_HIERARCHY",
                                                      new BudgetHierarchyIdentifier() { Version = DateTime.Today, ShowVersions = true },
                                                      FrameType.FORM);
                default:
                    return null;
            }
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // The context's current value is taken as the row's link key; Convert.ToInt32 throws
            // if it cannot be read as a number.
            int link = Convert.ToInt32(modifyingContext.Current);

            var serverRow = SimpleModel.GetRowByLink(link);
            // If no row has that link, nothing is written and the view is not notified.
            if (serverRow != null)
            {
                switch (modifyingContext.RelationID)
                {
                    case "FORM_CODE":
                        for (int i = 0; i < selectedValues.Count; i++)
                        {
                            // The first selected value fills the existing row, and each further
                            // value fills a copy of the row filled before it, so three picks give
                            // the original row plus two copies.
                            serverRow = (i == 0) ? serverRow : SimpleModel.CopyItem(serverRow);
                            serverRow["FORM_CODE"] = selectedValues[i]["CODE"];            
                        }
                        break;
                    case "LINK_ORGANIZATION":
                        for (int i = 0; i < selectedValues.Count; i++)
                        {
                            serverRow = (i == 0) ? serverRow : SimpleModel.CopyItem(serverRow);
                            serverRow["LINK_ORGANIZATION"] = selectedValues[i]["LINK_ORGANIZATION"];
                            // The display text joins code and short name with " - ".
                            serverRow["ORGANIZATION"] = String.Format("{0} - {1}", selectedValues[i]["ORGANIZATION_CODE"], selectedValues[i]["ORGANIZATION_NAME_SHORT"]);
                        }
                        break;
                }

                // This runs for any relation ID once the row is found, even when no case above
                // matched.
                View.Select(sender, selectedValues, modifyingContext, SimpleModel);
            }
        }
    }
}
