/*
 * Lets a batch-user-creation dialog import spreadsheet data and pick budget-hierarchy
 * organizations and user groups for selected grid rows. Spreadsheet loading runs as a background
 * command that hands the rows to the model. Selection requests are routed to a presenter by
 * relation ID, and when values come back the chosen links and a display text are written into the
 * DataRows passed along in the selection context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.Base;
using Allabex.Svod.DomainControllers;
using Allabex.Svod.DomainModels.User;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainObjects.Repositories;
using Allabex.Svod.DomainObjects.Repositories.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.Views.Abstract.Controls;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.User;

namespace Allabex.Svod.DomainPresenters.Presenters.User
{
    /// <summary>
    /// Presenter to display user batch creation dialog
    /// </summary>
    public class UserBatchCreationPresenter : BaseSvodSimplePresenter<IUserBatchCreationView, UserBatchCreationModel>
    {
        /// <summary>
        /// Subscribe to events
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.LoadExcelData += View_LoadExcelData;
        }
        /// <summary>
        /// Unsubscribe from events
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            // Detaches the handler before the base teardown, the reverse of the subscription
            // order.
            View.LoadExcelData -= View_LoadExcelData;
            base.UnsubscribeFromViewEvents();
        }
        /// <summary>
        /// Retrieve key for requested selectable presenter
        /// </summary>
        /// <param name="selectingViewArgs">Custom context data of new selectable presenter</param>
        /// <returns>Key for requested selectable presenter</returns>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // The relation ID picks which selectable presenter opens; the same IDs are matched
            // again in OnValuesSelected when the choice returns.
            switch (selectingViewArgs.RelationID)
            {
                case "BUDGET_HIERARCHY":
                    // The view must pass a SerializableDictionary holding a DateTime under "DATE"
                    // as Current; any other type makes the cast throw.
                    SerializableDictionary<string, object> context = (SerializableDictionary<string, object>)selectingViewArgs.Current;
                    DateTime date = (DateTime)context["DATE"];
                    // The date becomes the hierarchy Version, so the modal picker shows the
                    // hierarchy for that date.
                    return new SelectablePresenterKey(typeof(BudgetHierarchyPresenter),
                        "BUDGET_HIERARCHY",
                        new BudgetHierarchyIdentifier { Version = date },
                        new FrameContext(Core.Views.Abstract.Frame.FrameType.Modal));
                default:
                    // Any other relation opens the generic dictionary presenter, keyed only by the
                    // relation ID.
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2),
                        selectingViewArgs.RelationID);
            }
        }
        /// <summary>
        /// Perform actions when requested data is selected
        /// </summary>
        /// <param name="sender">Repository of selected data</param>
        /// <param name="selectedValues">Collection of selected values</param>
        /// <param name="modifyingContext">Custom context data of selection</param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // Only these two relations are handled; a selection for any other relation changes
            // nothing.
            switch (modifyingContext.RelationID)
            {
                case "BUDGET_HIERARCHY":
                    SerializableDictionary<string, object> context = (SerializableDictionary<string, object>)modifyingContext.Current;
                    // "DATA" carries the grid rows that were selected when the picker opened; they
                    // all receive the same result.
                    List<DataRow> selectedRows = (List<DataRow>)context["DATA"];
                    List<KeyValuePair<int, int>> orgLinks = new List<KeyValuePair<int, int>>();
                    List<string> orgNames = new List<string>();
                    // Each selected entry yields a (budget link, organization link) pair plus a
                    // name, kept in matching order; an empty selection leaves both lists empty and
                    // the rows are cleared to them.
                    foreach (SerializableDictionary<string> selectedValue in selectedValues)
                    {
                        int link_budget = Convert.ToInt32(selectedValue["LINK_BUDGET"]);
                        int link_org = Convert.ToInt32(selectedValue["LINK_ORGANIZATION"]);
                        string org_name = selectedValue["ORGANIZATION_NAME"].ToString();
                        orgLinks.Add(new KeyValuePair<int, int>(link_budget, link_org));
                        orgNames.Add(org_name);
                    }
                    foreach (DataRow dr in selectedRows)
                    {
                        // The same List instance is stored in every row, so changing it through
                        // one row changes it for all of them.
                        dr["ORG_LINKS"] = orgLinks;
                        dr["ORG_TEXT"] = StringHelper.ToString(orgNames, ',');
                        // Commits the pending edit so the row's change is raised and seen by the
                        // grid and the model.
                        dr.EndEdit();
                    }
                    break;
                case "SVOD_USER_GROUP_LIST":
                    List<int> userLinks = new List<int>();
                    List<string> userNames = new List<string>();
                    foreach (SerializableDictionary<string> selectedValue in selectedValues)
                    {
                        userLinks.Add(Convert.ToInt32(selectedValue["LINK_USER"]));
                        userNames.Add(selectedValue["LOGIN"].ToString());
                    }
                    // Here Current is the row list itself, not a dictionary; the "as" cast means
                    // any other type silently skips the update.
                    List<DataRow> selectedRows1 = modifyingContext.Current as List<DataRow>;
                    if (selectedRows1 != null)
                    {
                        foreach (DataRow dr in selectedRows1)
                        {
                            // Stores the LINK_USER values and LOGIN names of the chosen entries.
                            dr["GROUP_LINKS"] = userLinks;
                            dr["GROUP_TEXT"] = StringHelper.ToString(userNames, ',');
                            dr.EndEdit();
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Handle event LoadExcelData
        /// </summary>
        /// <param name="sender">View</param>
        /// <param name="args">Data</param>
        private void View_LoadExcelData(IUserBatchCreationView sender, UserBatchCreationExcelData args)
        {
            // Loading runs through BeginBackgroundCommand, and the builder's failure handler shows
            // and logs any exception from it.
            BeginBackgroundCommand("Загрузка данных...", 
                new BackgroundHandlerInViewContextBuilder(
                    (BackgroundCommand
                )((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    // Child adding is on only when Additional is non-null, holds "ADD_CHILD", and
                    // that value converts to true; otherwise it is false.
                    bool addChild = args.Additional != null && args.Additional.ContainsKey("ADD_CHILD") && Convert.ToBoolean(args.Additional["ADD_CHILD"]);
                    SimpleModel.LoadExcelData(args.Data, addChild);
                    // The command returns no result; the model's own state carries the loaded
                    // data.
                    return true;
                })).OnFailed((object s2, Exception e2) => ErrorHelper.ShowAndLogError(e2.Message, e2)));
        }
    }
}
