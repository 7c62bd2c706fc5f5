/*
 * Handles a dictionary whose rows take values picked from other dictionaries.
 * GetSelectablePresenterKey maps a relation ID to the presenter opened for picking, and
 * OnValuesSelected writes the picked values into rows. A report-generator pick fills a form code.
 * A budget-hierarchy pick fills organization and budget links with display text.
 */
using System;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Views.UI.EOD;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    public class Dictionary243nEODPresenter : BaseDictionaryPresenterTemplate<IDictionary243nEODView, Dictionary243nEODModel>
    {
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case "REPORT_GENERATOR":
                    return new SelectablePresenterKey(typeof(ReportStructDictionaryPresenter));

                case "BUDGET_HIERARCHY":
                    // The hierarchy picker opens at today's version with versions shown, inside an
                    // edit-dictionary frame.
                    return new SelectablePresenterKey(
                            typeof(BudgetHierarchyPresenter),
                            "BUDGET_HIERARCHY",
                            new BudgetHierarchyIdentifier { Version = DateTime.Today, ShowVersions = true },
                            new FrameContext(FrameType.EditDictionary));

                // Any other relation ID gets no picker key.
                default:
                    return null;
            }
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            // Current is converted to an int and used as a row link; that row is the target only
            // when no rows are checked.
            var index = Convert.ToInt32(modifyingContext.Current);
            var row = SimpleModel.GetRowByLink(index);
            var dataRows = View.GetCheckedRows(false);
            if (!dataRows.Any())
            {
                dataRows.Add(row);
            }
            foreach (var dataRow in dataRows)
            {
                switch (modifyingContext.RelationID)
                {
                    case "REPORT_GENERATOR":
                        // The first picked value goes into the row itself and each further value
                        // into a new copy of it, so picking 3 codes for 2 checked rows makes 4
                        // copies; an empty selection changes nothing.
                        for (var i = 0; i < selectedValues.Count; i++)
                        {
                            (i == 0 ? dataRow : SimpleModel.CopyItem(dataRow))["FORM_CODE"] = selectedValues[i]["CODE"];
                        }
                        break;
                    case "BUDGET_HIERARCHY":
                        for (var i = 0; i < selectedValues.Count; i++)
                        {
                            var copiedRow = i == 0 ? dataRow : SimpleModel.CopyItem(dataRow);
                            copiedRow["LINK_ORGANIZATION"] = selectedValues[i]["LINK_ORGANIZATION"];
                            // Display text joins code and name with " - ".
                            copiedRow["ORGANIZATION"] = $"{selectedValues[i]["ORGANIZATION_CODE"]} - {selectedValues[i]["ORGANIZATION_NAME_SHORT"]}";
                            copiedRow["LINK_BUDGET"] = selectedValues[i]["LINK_BUDGET"];
                            copiedRow["BUDGET"] = $"{selectedValues[i]["BUDGET_CODE"]} - {selectedValues[i]["BUDGET_NAME"]}";
                        }
                        break;
                }

                // Called once per target row, also for relation IDs that matched neither case.
                View.Select(sender, selectedValues, modifyingContext, SimpleModel);
            }
        }
    }
}
