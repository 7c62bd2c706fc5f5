/*
 * Manages selections on the plan edit screen. It decides which presenter offers candidate values
 * for a relation, then writes the values picked back into the plan data. GetSelectablePresenterKey
 * sends users and the budget hierarchy to their own presenters and every other relation id to the
 * dictionary presenter for that id. OnValuesSelected copies the chosen fields into the row or
 * table held by the modifying context, switching on the same relation id, and then hands the
 * selection to the view's Selected method whatever the relation was. A budget type choice and a
 * budget hierarchy choice each clear the other's links.
 */
using Allabex.Svod.Views.UI.Schedule;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Svod.DomainModels.Schedule;
using System.Data;
using Allabex.Core.Views.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Core.Views;
using Allabex.Core.Collections;
using Allabex.Svod.DomainPresenters.Presenters.User;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Core.Views.Events;
using Allabex.Core.Utils;

// ==================== Allabex.Svod.DomainPresenters.Presenters.Schedule ==================== //
namespace Allabex.Svod.DomainPresenters.Presenters.Schedule
{
    [KnownModelType(typeof(PlanEditModel))]
    [KnownViewType(typeof(IPlanEditView))]
    public class PlanEditPresenter : BaseSvodPresenter
    {
        #region constructors
        public PlanEditPresenter(string entityID) : base(entityID)
        {
        }
        #endregion constructors

        public override PresenterKey GetSelectablePresenterKey(Core.Views.Objects.BaseViewableOutcomeInfo outcomeInfo, SelectingViewEventArgs selectingViewEventArgs)
        {
            // Any relation id other than the two named ones becomes the dictionary presenter's
            // entity id, so a relation such as DICTIONARY_BUDG_TYPE opens the dictionary of that
            // name.
            switch (selectingViewEventArgs.RelationID)
            {
                case "USERS":
                    return new PresenterKey(typeof(UserListPresenter));
                case "BUDGET_HIERARCHY":
                    return new PresenterKey(typeof(BudgetHierarchyPresenter));
                default:
                    return new PresenterKey(typeof(DictionaryPresenter), selectingViewEventArgs.RelationID);
            }
        }

        #region OnValuesSelected

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext, IOutcomeInfo outcomeInfo)
        {
            // modifyingContext.Current must be a DataRow for the single-choice relations and a
            // DataTable for USERS. A relation not listed here writes nothing but is still
            // forwarded to the view after the switch.
            switch (modifyingContext.RelationID)
            {
                #region DICTIONARY_FORM_GROUP
                case "DICTIONARY_FORM_GROUP":                    
                    // Only the first selected value is read; any further selections are ignored.
                    var excelRow = (DataRow)modifyingContext.Current;
                    excelRow["LINK_FORM"] = ((SerializableDictionary<string>)selectedValues[0])["LINK_FORM"];
                    excelRow["FORM_CODE"] = ((SerializableDictionary<string>)selectedValues[0])["CODE"];
                    excelRow["FORM_NAME"] = ((SerializableDictionary<string>)selectedValues[0])["NAME"];
                    excelRow["FORM_PERIOD_TYPE"] = ((SerializableDictionary<string>)selectedValues[0])["PERIOD_TYPE"];
                    // The dates are copied only when the dictionary entry has one, so an empty
                    // begin or end date leaves the row's existing value in place instead of
                    // overwriting it.
                    if (!((SerializableDictionary<string>)selectedValues[0])["BEGIN_DATE"].IsNullOrDBNullOrEmpty())
                    { 
                        excelRow["FORM_BEGIN_DATE"] = ((SerializableDictionary<string>)selectedValues[0])["BEGIN_DATE"];
                    }
                    if (!((SerializableDictionary<string>)selectedValues[0])["END_DATE"].IsNullOrDBNullOrEmpty())
                    {
                        excelRow["FORM_END_DATE"] = ((SerializableDictionary<string>)selectedValues[0])["END_DATE"];
                    }
                    // EndEdit commits the pending edits, so the row holds them as one finished
                    // change.
                    excelRow.EndEdit();
                    break;
                #endregion DICTIONARY_FORM_GROUP
                #region USERS
                case "USERS":
                    var table = (DataTable)modifyingContext.Current;
                    // Each selected user becomes a new row appended to the table. Users already
                    // present are not checked, so picking one twice adds two rows.
                    foreach (SerializableDictionary<string> row in selectedValues)
                    {
                        var itemRow = table.NewRow();
                        itemRow["LINK_USER"] = row["LINK_USER"];
                        itemRow["USER_TYPE"] = row["TYPE"];
                        itemRow["USER_NAME"] = row["USER"];
                        table.Rows.Add(itemRow);
                    }
                    break;
                #endregion USERS
                #region DICTIONARY_BUDG_TYPE
                case "DICTIONARY_BUDG_TYPE":
                    var budgetViewRow = (DataRow)modifyingContext.Current;
                    budgetViewRow["LINK_BUDGET_TYPE"] = ((SerializableDictionary<string>)selectedValues[0])["LINK_BUDGET_TYPE"];
                    //обнуляем бюджет
                    budgetViewRow["LINK_ORGANIZATION"] = System.DBNull.Value;
                    budgetViewRow["LINK_BUDGET"] = System.DBNull.Value;
                    budgetViewRow.EndEdit();                                        
                    break;
                #endregion DICTIONARY_BUDG_TYPE
                #region BUDGET_HIERARCHY
                case "BUDGET_HIERARCHY":
                    var budgetRow = (DataRow)modifyingContext.Current;
                    budgetRow["LINK_ORGANIZATION"] = ((SerializableDictionary<string>)selectedValues[0])["LINK_ORGANIZATION"];
                    budgetRow["LINK_BUDGET"] = ((SerializableDictionary<string>)selectedValues[0])["LINK_BUDGET"];
                    //обнуляем категорию бюджета
                    budgetRow["LINK_BUDGET_TYPE"] = System.DBNull.Value;
                    budgetRow.EndEdit();
                    break;
                #endregion BUDGET_HIERARCHY
            }
            ((ISelectedView)((Core.Views.Objects.BaseViewableOutcomeInfo)outcomeInfo).View).Selected(sender, selectedValues, modifyingContext, outcomeInfo);
        }
        #endregion OnValuesSelected
    }
}
