/*
 * Presenter for editing an agreement route, with two jobs: adding users or groups picked from
 * dictionaries to the route's user table, and loading a budget and organization tree version whose
 * rows are marked by the route's budget tree. Dictionary picks add a row to RouteUsers for each
 * LINK_USER not already there. Loading a tree version runs in the background. It picks the newest
 * version when the link is 0, builds and configures the tree for that version's date, and sets
 * CHECKED on each row found in RouteBudgetTree. The completion callback returns the versions, the
 * tree, which may be null, and the resolved version link to the view.
 */
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Utils.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    public class RouteAgreementEditPresenter : BaseSvodSimplePresenter<IRouteAgreementEditView, RouteAgreementEditModel>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.LoadBudgetHierarchyVersion += View_LoadBudgetHierarchyVersion;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.LoadBudgetHierarchyVersion -= View_LoadBudgetHierarchyVersion;

            base.UnsubscribeFromViewEvents();
        }

        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // Every relation opens the generic dictionary presenter, keyed by the relation ID so
            // that the right dictionary is shown.
            return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), selectingViewArgs.RelationID);
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                // User and group picks are handled the same way, except that user rows get IS_ROLE
                // false and group rows get IS_ROLE true.
                case "SVOD_USER_LIST":
                    foreach (var selectedValue in selectedValues)
                    {
                        var linkUser = Convert.ToInt32(selectedValue["LINK_USER"]);
                        // Duplicates are found by LINK_USER alone. A group is skipped if a user
                        // row with the same LINK_USER value already exists, and the reverse is
                        // also true.
                        var routeRows = SimpleModel.RouteUsers.Select(string.Format("[{0}] = {1}", "LINK_USER", linkUser));
                        if (routeRows.Length == 0)
                        {
                            var newRow = SimpleModel.RouteUsers.NewRow();
                            // The defaults are set before the copy loop, so a selected value with
                            // a key such as ORDER overwrites them.
                            newRow["ORDER"] = 0;
                            newRow["ALL_CHECK"] = false;
                            newRow["LINK_ROUTE_AGREEMENT"] = SimpleModel.Identifier.RouteAgreementLink;
                            newRow["IS_ROLE"] = false;
                            foreach (var selectedDictionary in selectedValue)
                            {
                                // Only keys that match a RouteUsers column are copied, and extra
                                // dictionary fields are dropped without error.
                                if (newRow.Table.Columns.Contains(selectedDictionary.Key))
                                {
                                    newRow[selectedDictionary.Key] = selectedDictionary.Value;
                                }
                            }
                            SimpleModel.RouteUsers.Rows.Add(newRow);
                            newRow.EndEdit();
                        }
                    }
                    break;
                case "SVOD_USER_GROUP_LIST":
                    foreach (var selectedValue in selectedValues)
                    {
                        var linkUser = Convert.ToInt32(selectedValue["LINK_USER"]);
                        var routeRows = SimpleModel.RouteUsers.Select(string.Format("[{0}] = {1}", "LINK_USER", linkUser));
                        if (routeRows.Length == 0)
                        {
                            var newRow = SimpleModel.RouteUsers.NewRow();
                            newRow["ORDER"] = 0;
                            newRow["ALL_CHECK"] = false;
                            newRow["LINK_ROUTE_AGREEMENT"] = SimpleModel.Identifier.RouteAgreementLink;
                            newRow["IS_ROLE"] = true;
                            foreach (var selectedDictionary in selectedValue)
                            {
                                if (newRow.Table.Columns.Contains(selectedDictionary.Key))
                                {
                                    newRow[selectedDictionary.Key] = selectedDictionary.Value;
                                }
                            }
                            SimpleModel.RouteUsers.Rows.Add(newRow);
                            newRow.EndEdit();
                        }
                    }
                    break;
            }
            // The base handler runs for every relation, including the two handled above.
            base.OnValuesSelected(sender, selectedValues, modifyingContext);
        }

        private void View_LoadBudgetHierarchyVersion(IRouteAgreementEditView sender, LoadBudgetHierarchyVersionEventArgs args)
        {
            // These locals are captured by the background lambda and read by the completion
            // callback, which passes them to the view.
            DataTable versions = null;
            DataTable tree = null;
            // The version link is copied into a local so that 0 can be replaced by the resolved
            // link, which is what the view receives.
            var versionLink = args.VersionLink;
            BeginBackgroundCommand("Загрузка дерева организаций и бюджетов...", new BackgroundHandlerInViewContextBuilder(
                (bgHandler, out result, parameters) =>
                {
                    result = null;

                    versions = LoadDataModel.GetBudgetTreeVersionsList(
                        DataSource,
                        null);

                    DateTime? date = null;
                    // A link of 0 means the newest version. With rows dated 2 and 5, the row dated
                    // 5 is chosen, and its LINK_HISTORY and DATE are used.
                    if (versionLink == 0)
                    {
                        if (versions.Rows.Count > 0)
                        {
                            var row = versions.Select(string.Empty, "[DATE] DESC").First();
                            versionLink = (int)row["LINK_HISTORY"];
                            date = (DateTime)row["DATE"];
                        }
                    }
                    else
                    {
                        // A given link that is not among the versions leaves date null, so no tree
                        // is built and the view gets a null tree.
                        var rows = versions.Select(string.Format("[{0}] = {1}", "LINK_HISTORY", versionLink));
                        if (rows.Length > 0)
                        {
                            date = (DateTime)rows[0]["DATE"];
                        }
                    }

                    if (date != null)
                    {
                        // The tree is loaded only once a date is known, because the organizations
                        // dictionary is read for that date.
                        tree = LoadDataModel.GetBudgetTreeVersionAdmin(
                            DataSource,
                            versionLink,
                            null);
                        tree = BudgetHierarchyModel2.ConfigureVersionsTable(
                            DataSource,
                            tree,
                            LoadDataModel.GetBudgetsDictionary(
                                DataSource,
                                null),
                            LoadDataModel.GetOrganizationsDictionary(
                                DataSource,
                                date,
                                null),
                            LoadDataModel.GetOrganizationsTypesDictionary(
                                DataSource,
                                null));
                    }

                    // With no tree, the handler still succeeds, so AfterLoadBudgetTree must accept
                    // a null tree.
                    if (tree == null)
                    {
                        return true;
                    }

                    tree.AddColumn("CHECKED", typeof(bool));
                    foreach (DataRow row in tree.Rows)
                    {
                        row["CHECKED"] = false;
                        // A row is marked only if both LINK_BUDGET and LINK_ORGANIZATION have
                        // values and the route's budget tree holds a row with that exact pair.
                        // Otherwise it stays false.
                        if (!row["LINK_BUDGET"].IsNullOrDBNullOrEmpty() && !row["LINK_ORGANIZATION"].IsNullOrDBNullOrEmpty())
                        {
                            row["CHECKED"] = SimpleModel.RouteBudgetTree.Select(string.Format("[{0}]={1} AND [{2}]={3}",
                                "LINK_BUDGET", row["LINK_BUDGET"],
                                "LINK_ORGANIZATION", row["LINK_ORGANIZATION"])).Length > 0;
                        }
                        row.EndEdit();
                    }
                    return true;
                }).OnCompleted((s, e) =>
                {
                    // The view receives the possibly replaced versionLink, so it can show which
                    // version was picked automatically.
                    sender.AfterLoadBudgetTree(versions, tree, versionLink);
                }).OnFailed((s, e) =>
                {
                    ErrorHelper.ShowAndLogError(e.Message, e);
                }));
        }
    }
}
