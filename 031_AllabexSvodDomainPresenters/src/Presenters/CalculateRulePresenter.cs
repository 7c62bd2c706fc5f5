/*
 * Edits a calculation rule whose fields are chosen from dictionaries, and refreshes the group
 * after saving. GetSelectablePresenterKey maps each relation ID to the presenter that serves its
 * picker. OnValuesSelected writes the first selected item into the current DataRow. After a save
 * the model updates the group and the view filters again.
 */
namespace Allabex.Svod.DomainPresenters.Presenters
{
    using System;
    using System.Data;
    using Allabex.Core.Collections;
    using Allabex.Core.DomainControllers.Abstract.Select;
    using Allabex.Core.DomainModels;
    using Allabex.Core.Multithreading;
    using Allabex.Core.Views.Events;
    using Allabex.Smeta.SvodIntegration.Data;
    using Allabex.Svod.DomainControllers.Abstract.Presenters;
    using Allabex.Svod.DomainControllers.Driver;
    using Allabex.Svod.DomainModels;
    using Allabex.Svod.DomainObjects.ModelIdentifiers;
    using Allabex.Svod.DomainObjects.SaveResults;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
    using Allabex.Svod.Utils.Constants;
    using Allabex.Svod.Views.UI;
    using Allabex.Svod.Views.UI.Abstract;
    using Allabex.Svod.Views.UI.Driver;
    using Allabex.Webservice.Lib;
    using Core.DomainControllers.Abstract.Events.CompleteEventArgs;

    public class CalculateRulePresenter : BaseSvodSimplePresenter<ICalculateRuleView, CalculateRuleModel>
    {
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case "DICTIONARY_FORMS":
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), "REPORT_GENERATOR");
                
                // Three relation IDs share one presenter, opened under the key
                // DICTIONARY_TABLE_ROWS, so row codes and row group codes both come from the same
                // dictionary.
                case "DICTIONARY_TABLE_ROWS":
                case "rowg_code":
                case "row_code":
                    return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), "DICTIONARY_TABLE_ROWS");

                case "CHECK_SUMS_GROUPS":
                    return new SelectablePresenterKey(typeof(DictionaryGroupPresenter), selectingViewArgs.RelationID);

                // Table and column names use AnyListPresenter with no key string. Any relation ID
                // not listed throws NotImplementedException.
                case "table_name":
                case "col_name":
                    return new SelectablePresenterKey(typeof(AnyListPresenter));

                default:
                    {
                        throw new NotImplementedException();
                    }
            }
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            var row = (DataRow)modifyingContext.Current;
            switch (modifyingContext.RelationID)
            {
                case "DICTIONARY_FORMS":

                    // Unlike the form option settings presenter, this one only stores the form
                    // link in the row; the model is not told of it. The description goes to
                    // FORM_CODE.
                    var form = Convert.ToInt32(selectedValues[0]["LINK_FORM"]);

                    row["LINK_FORM"] = form;
                    row["FORM_CODE"] = CalculateAddrBookPresenter.GetFormInfo(selectedValues);

                    break;

                case "row_code":

                    // row_code and rowg_code both take the CODE value, but each writes it to its
                    // own column.
                    row["ROW_CODE"] = selectedValues[0]["CODE"];
                    
                    break;

                case "rowg_code":

                    row["ROWG_CODE"] = selectedValues[0]["CODE"];
                    
                    break;

                default:
                    // Relations with no case here, such as DICTIONARY_TABLE_ROWS,
                    // CHECK_SUMS_GROUPS, table_name and col_name, copy each key of the first item
                    // into the column of the same name.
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

            // ModifyGroup runs before ReFilter, so the view filters only after the model has
            // updated the group.
            SimpleModel.ModifyGroup();
            View.ReFilter();
        }
    }
}
