/*
 * Presenter for creating users in batches, working on a grid of new-user rows filled from
 * dictionary selections and Excel import. GetSelectablePresenterKey picks the selection screen for
 * a relation: the budget hierarchy at a given date, domain users, or a generic dictionary.
 * OnValuesSelected writes the picks back. Domain users become new rows, while organizations and
 * groups are stored on target rows as link lists plus comma-joined text. LoadExcelData runs the
 * model's import as a background command.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Utilities;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;

#endregion

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
    public class UserBatchCreationPresenter : BaseDictionaryPresenterTemplate<IUserBatchCreationView, UserBatchCreationModel>
    {
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            string relationId = selectingViewArgs.RelationID;

            switch (relationId)
            {
                case "BUDGET_HIERARCHY":
                    // Current must be a dictionary holding a DateTime under DATE. The hierarchy
                    // opens at that version in Select mode, in a docked frame.
                    var date = (DateTime)((SerializableDictionary<string, object>)selectingViewArgs.Current)["DATE"];

                    return new SelectablePresenterKey(typeof(BudgetHierarchyPresenter),
                                                      "BUDGET_HIERARCHY",
                                                      new BudgetHierarchyIdentifier
                                                          {
                                                              Version = date,
                                                              OpenMode = BaseDictionaryOpenMode.Select
                                                          },
                                                      new FrameContext(FrameType.Dock));

                case "ADD_DOMAIN_USERS":
                    // Domain users are picked in DomainUsersCreationPresenter; each selected row
                    // becomes a new user in OnValuesSelected.
                    return new SelectablePresenterKey(typeof(DomainUsersCreationPresenter));
            }

            // Any other relation opens the generic dictionary presenter with the relation id as
            // its code, so this method never returns null.
            return new SelectablePresenterKey(typeof(BaseDictionaryPresenter), selectingViewArgs.RelationID);
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // Two passes run over the relation: the first adds new rows, the second writes
            // selections into existing rows. The two row-editing relations do nothing in the first
            // pass.
            string relationId = modifyingContext.RelationID;
            switch (relationId)
            {
                case "BUDGET_HIERARCHY":
                case "SVOD_USER_GROUP_LIST":
                    break;

                case "ADD_DOMAIN_USERS":
                    foreach (SerializableDictionary<string> row in selectedValues)
                    {
                        // Each selected domain user gets one new row, and only LOGIN is copied
                        // from the selection.
                        DataRow newRow = SimpleModel.CreateNewUser();
                        newRow["LOGIN"] = row["LOGIN"];
                    }

                    break;
            }

            switch (relationId)
            {
                case "BUDGET_HIERARCHY":
                    {
                        // Current must be a dictionary whose DATA entry lists the grid rows to
                        // update.
                        var rows = (List<DataRow>)((SerializableDictionary<string, object>)modifyingContext.Current)["DATA"];

                        // Each pair is (budget link, organization link), taken from the same
                        // selected row, and names keeps the same order.
                        var organizations = new List<KeyValuePair<int, int>>();
                        var names = new List<string>();

                        foreach (SerializableDictionary<string> row in selectedValues)
                        {
                            var dictionary = (Dictionary<string, object>)row;

                            int budgetLink = Convert.ToInt32(dictionary["LINK_BUDGET"]);
                            int organizationLink = Convert.ToInt32(dictionary["LINK_ORGANIZATION"]);
                            string organizationName = dictionary["ORGANIZATION_NAME"].ToString();
                            organizations.Add(new KeyValuePair<int, int>(budgetLink, organizationLink));
                            names.Add(organizationName);
                        }

                        foreach (DataRow dataRow in rows)
                        {
                            // Every target row gets the same organizations list object and the
                            // same joined names, so the rows share one selection.
                            dataRow["ORG_LINKS"] = organizations;
                            // The organization names are joined with a comma separator by the
                            // ToString(',') extension.
                            dataRow["ORG_TEXT"] = names.ToString(',');
                            // EndEdit commits each row's changes.
                            dataRow.EndEdit();
                        }

                        break;
                    }
                case "SVOD_USER_GROUP_LIST":
                    {
                        var links = new List<int>();
                        var names = new List<string>();

                        foreach (SerializableDictionary<string> row in selectedValues)
                        {
                            links.Add(Convert.ToInt32(row["LINK_USER"]));
                            names.Add(row["LOGIN"].ToString());
                        }

                        // Here Current is expected to be the row list itself. If it is not, the
                        // method returns without touching any row.
                        var dataRows = modifyingContext.Current as List<DataRow>;

                        if (dataRows == null)
                        {
                            return;
                        }

                        foreach (DataRow dataRow in dataRows)
                        {
                            dataRow["GROUP_LINKS"] = links;
                            dataRow["GROUP_TEXT"] = names.ToString(',');
                            dataRow.EndEdit();
                        }

                        break;
                    }
            }
        }


        /// <summary>
        /// Imports Excel data into the batch grid through the model in a background command;
        /// failures are shown through SaveAndShowSvodError.
        /// </summary>
        public override void LoadExcelData(IBaseDictionaryView sender, LoadExcelDataEventArgs args)
        {
            BeginBackgroundCommand("Загрузка данных...",
                                   BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler handler, out object result, object[] parameters) =>
                                                                                     {
                                                                                         result = null;

                                                                                         // Дополнительные параметры импорта
                                                                                         Dictionary<string, object> additional = args.Additional;
                                                                                         // Параметр "Добавить дочерние пользователям/группам"
                                                                                         bool addChild = additional != null && additional.ContainsKey("ADD_CHILD") &&
                                                                                                         Convert.ToBoolean(additional["ADD_CHILD"]);

                                                                                         SimpleModel.LoadExcelData(handler, args.Data, addChild);
                                                                                         return true;
                                                                                     })
                                                             .OnFailed((s2,
                                                                        e2) =>
                                                                           {
                                                                               DomainModels.Tasks.Tasks.SaveAndShowSvodError(e2.Message, e2);
                                                                           }), null);
            // The base implementation is called right after BeginBackgroundCommand returns, not
            // from a completion handler.
            base.LoadExcelData(sender, args);
        }
    }
}
