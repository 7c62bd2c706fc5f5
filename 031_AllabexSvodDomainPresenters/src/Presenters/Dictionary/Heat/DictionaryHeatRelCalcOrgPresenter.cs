/*
 * Presenter for the link between calculations and organizations, built on the shared dictionary
 * template. GetSelectablePresenterKey routes picker requests to the calculation dictionary or to
 * the system organizations dictionary. OnValuesSelected writes the picked entry's columns into the
 * current grid row and then hands the selection to the view. The GO_TO_ORG group operation opens
 * an organization through SystemDictionsTasks instead of going through the template.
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
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Core.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat
{
    
    /// <summary>Связка расчетов и организаций для подразделения</summary>
    public class DictionaryHeatRelCalcOrgPresenter : BaseDictionaryPresenterTemplate<IDictionaryHeatRelCalcOrgView, DictionaryHeatRelCalcOrgModel>
    {      

        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // DICTIONARY_UCHR is served by the system organizations dictionary; IDs other than the
            // two listed fall back to the base template.
            switch (selectingViewArgs.RelationID)
            {
                case "DICTIONARY_HEAT_CALC":
                    return new SelectablePresenterKey(typeof(DictionaryHeatCalcPresenter));
                case "DICTIONARY_UCHR":
                    return new SelectablePresenterKey(typeof(Presenters.Dictionary.SystemDictions.OrganizationsDictionaryPresenter));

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
                        // The row index comes from Current. The first selected entry supplies the
                        // link, code, tariff code and name; any further selected entries are
                        // ignored.
                        var row = SimpleModel.Data.Rows[Convert.ToInt32(modifyingContext.Current)];
                        row["LINK_CALC"] = selectedValues[0]["LINK_DICTION_ROW"];
                        row["CODE_CALC"] = selectedValues[0]["CODE"];
                        row["CODE_TARIF"] = selectedValues[0]["CODE_TARIF"];
                        row["NAME_CALC"] = selectedValues[0]["NAME"];
                        row.EndEdit();
                    }
                    break;
                case "DICTIONARY_UCHR":
                    {
                        var row = SimpleModel.Data.Rows[Convert.ToInt32(modifyingContext.Current)];
                        // Organization entries carry their key in LINK_ORGANIZATION rather than
                        // LINK_DICTION_ROW, and NAME_SHORT fills the row's name column.
                        row["LINK_ORGANIZATION"] = selectedValues[0]["LINK_ORGANIZATION"];
                        row["CODE_ORGANIZATION"] = selectedValues[0]["CODE"];
                        row["NAME_ORGANIZATION"] = selectedValues[0]["NAME_SHORT"];
                        // EndEdit commits the copied organization columns to the row.
                        row.EndEdit();
                    }
                    break;
            }
            // Called for both relations and for any other ID, in which case the row is left
            // untouched.
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }

        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            string operationCode = args.OperationCode;

            if (operationCode == "GO_TO_ORG")
            {
                // Only the first object link is used, so with several records selected, the first
                // one's organization is opened. Returning skips the base handling.
                SystemDictionsTasks.OpenOrganization(this, DataSource, args.ObjectLinks[0]);
                return;
            }

            base.BackgroundOperation(args);
        }
    }
}
