/*
 * Loads on demand the data behind a group administration view. The data covers the
 * organization-and-budget tree for one version with per-node permit flags, status-change rights,
 * dictionary rights and division rights, and the method also adds users to the group by code. Each
 * backend call is wrapped in a TaskBuilder run in the view context with a progress caption.
 * Results are stored on the Model, and control then passes back to the View. The tree loader
 * merges pending edits from the previously held tree into the freshly loaded one before replacing
 * it. The other loaders catch exceptions and report them through ExceptionUtils instead of
 * rethrowing.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainModels.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using System.Data;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
    public partial class UserPresenter : BaseSvodPresenter<IUserView, UserModel>
    {
        /// <summary>
        /// Returns the version list and the configured tree for one version, or a null tree when no
        /// version row matches. The version is the first entry of args.ObjectLinks when that entry
        /// is present and non-zero; otherwise it is the row with the latest DATE.
        /// </summary>
        async Task<Tuple<DataTable, DataTable>> LoadTreeAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
        {

            DateTime? date = null;
            DataTable tree = null;

            var versions = await new TaskBuilder<DataTable>(fn: async (ct) => await this.LoadDataProxy.GetBudgetTreeVersionsListAsync(this.DataSource, ct))
                .RunInViewContext(ViewContext, "Загрузка версий дерева организаций и бюджетов...");

            // A null or empty ObjectLinks gives 0, which means "use the newest version".
            var versionLink = args.ObjectLinks is { Count: > 0 } ? args.ObjectLinks[0] : 0;
            if (versionLink == 0)
            {
                // The empty filter keeps every row, and sorting by DATE descending puts the newest
                // version first.
                var row = versions.SelectRow(string.Empty, $"[{"DATE"}] DESC");
                if (row != null)
                {
                    versionLink = row.GetValue($"{"LINK_HISTORY"}", 0);
                    // A missing END_DATE falls back to a fixed far-future default, so date becomes
                    // non-null whenever a version row exists.
                    date = row.GetValue($"{"END_DATE"}", new DateTime(2079, 1, 1));
                }
            }
            else
            {
                // If the requested link matches no row, date stays null, nothing further loads and
                // the caller receives a null tree.
                var row = versions.SelectRow($"[{"LINK_HISTORY"}] = {versionLink}");
                if (row != null) date = row.GetValue($"{"END_DATE"}", new DateTime(2079, 1, 1));
            }

            if (date != null)
            {
                var budgets = await new TaskBuilder<DataTable>(fn: async (ct) => await this.LoadDataProxy.GetDictBudgetsAsync(this.DataSource, ct: ct))
                    .RunInViewContext(ViewContext, "Загрузка справочника бюджетов...");

                // Only the organization dictionary is filtered by the version's end date; the
                // budget and type dictionaries load unfiltered.
                var organizations = await new TaskBuilder<DataTable>(fn: async (ct) => await this.LoadDataProxy.GetDictOrganizationsAsync(this.DataSource, date: date, ct: ct))
                    .RunInViewContext(ViewContext, "Загрузка справочника организаций...");

                var organizationTypes = await new TaskBuilder<DataTable>(fn: async (ct) => await this.LoadDataProxy.GetDictOrgTypesAsync(this.DataSource, ct: ct))
                    .RunInViewContext(ViewContext, "Загрузка справочника типов организаций...");

                tree = await new TaskBuilder<DataTable>(fn: async (ct) => await this.LoadDataProxy.GetBudgetTreeForAdminAsync(this.DataSource, versionLink, ct))
                    .RunInViewContext(ViewContext, "Загрузка дерева организаций и бюджетов...");

                // The raw tree is replaced by the table ConfigureVersionsTableAsync builds from it
                // and the three dictionaries. All further work uses that result.
                tree = await new TaskBuilder<DataTable>(fn: async (ct) => await m_budgetTreeBuilder.ConfigureVersionsTableAsync(this.DataSource, tree, budgets, organizations, organizationTypes, ct))
                    .RunInViewContext(ViewContext, "Загрузка дерева организаций и бюджетов...");

                // Appends a placeholder node with zero budget and organization links, ORDER -1 and
                // TYPE 1 in the chosen version. It is labelled as a new budget and organization.
                var newRow = tree.NewRow();
                newRow["LINK_BUDGET_HIERARCHY"] = 0;
                newRow["LINK_HISTORY"] = versionLink;
                newRow["ORDER"] = -1;
                newRow["TYPE"] = 1;
                newRow["LINK_ORGANIZATION"] = 0;
                newRow["LINK_BUDGET"] = 0;
                newRow["EXIST_FORM_PERMISSION"] = 0;
                newRow["BUDGET_CODE"] = "Новый бюджет";
                newRow["BUDGET_NAME"] = string.Empty;
                newRow["ORGANIZATION_CODE"] = string.Empty;
                newRow["ORGANIZATION_NAME"] = string.Empty;
                newRow["ORGANIZATION_NAME_SHORT"] = "Новая организация";
                tree.Rows.Add(newRow);
            }
             return Tuple.Create(versions, tree);
        }

        private async Task LoadGroupRightsTreeAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
        {
            // Keeps the current tree when one is already loaded and no version was requested.
            // Passing ObjectLinks forces a reload, for example when switching versions.
            if (Model.GroupRightTree != null && args.ObjectLinks == null)
            {
                return;
            }
            var result = await LoadTreeAsync(args, cancellationToken);
            var tree = result.Item2;
            // With no version found, the current model tree and view stay as they are.
            if (tree == null) return;
           tree.Columns.Add("IS_PERMIT", typeof(bool));

            var groupTree = await new TaskBuilder<DataTable>(fn: async (ct) => await LoadDataProxy.GetGroupRightTreeAsync(this.DataSource, Model.LoadLink, (int)Model.AppMode, ct))
                    .RunInViewContext(ViewContext, "Загрузка прав доступа к дереву для группы...");

            // The composite key lets Rows.Find look up a node by its (budget, organization) pair.
            // Each pair must appear at most once in groupTree, or setting PrimaryKey throws.
            groupTree.PrimaryKey = new DataColumn[] {
                    groupTree.Columns["LINK_BUDGET"]!,
                    groupTree.Columns["LINK_ORGANIZATION"]!
                };

            foreach (DataRow row in tree.Rows)
            {
                var linkBudget = row.GetValue<int>("LINK_BUDGET", 0);
                var linkOrg = row.GetValue<int>("LINK_ORGANIZATION", 0);
                var pkValue = new object[] { linkBudget, linkOrg };
                var findRow = groupTree.Rows.Find(pkValue);
                // groupTree lists restricted pairs, so a node is permitted only when its pair is
                // absent. For example, a node with budget 5 and organization 12 gets IS_PERMIT
                // false if (5, 12) is in groupTree. The placeholder's (0, 0) follows the same
                // rule.
                row["IS_PERMIT"] = findRow == null;
            }
            // Marks the loaded flags as unchanged so that GetChanges later reports only the user's
            // edits.
            tree.AcceptChanges();

            if (Model.GroupRightTree != null)
            {
                // Carries unsaved edits from the previous tree into the new one. Matching nodes
                // take the edited IS_PERMIT value. Pairs not in the new tree are appended with the
                // edited row's LINK_HISTORY. Because this happens after AcceptChanges, the merged
                // values remain pending changes.
                var diff = Model.GroupRightTree.GetChanges();
                if (diff != null)
                {
                    foreach (DataRow row in diff.Rows)
                    {
                        var linkBudget = row.GetValue<int>("LINK_BUDGET", 0);
                        var linkOrg = row.GetValue<int>("LINK_ORGANIZATION", 0);
                        var found = tree.Select($"{"LINK_ORGANIZATION"} = {linkOrg} AND {"LINK_BUDGET"} = {linkBudget}");
                        if (found.Length > 0)
                        {
                            foreach (var findRow in found) findRow["IS_PERMIT"] = row["IS_PERMIT"];
                        }
                        else
                        {
                            var modRow = DataSetUtils.AddNewRow(tree);
                            modRow["LINK_BUDGET"] = linkBudget;
                            modRow["LINK_ORGANIZATION"] = linkOrg;
                            modRow["LINK_HISTORY"] = row.GetValue<int>("LINK_HISTORY", 0);
                            modRow["IS_PERMIT"] = row["IS_PERMIT"];
                        }
                    }

                    // Detaches the save-button handler from the outgoing table before the model
                    // points at the new one.
                    View.RemoveSaveButtonHandler(Model.GroupRightTree);
                }
            }
            Model.GroupRightTree = tree;

            AddDataHandlers();
            // Row 0 comes from the loaded tree, because merged rows are appended after it. Its
            // LINK_HISTORY is therefore the version just chosen, which the view uses alongside the
            // version list.
            var historyLink = DataSetUtils.GetRow(tree, 0).GetValue<int>("LINK_HISTORY", 0);
            await View.AfterLoadGroupRightTreeAsync(result.Item1, historyLink);
        }

        private async Task LoadStatusesAccessAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
        {           
            // Status rights are loaded once per model; later calls only notify the view.
            if (Model.StatusesAccess != null)
            {
                await View.AfterBackgroundOperationAsync(args, cancellationToken);
                return;
            }
            try
            {
                if (Model.StatusesAccess == null)
                {
                    await TaskBuilder.FromAsync(async (ct) => await Model.LoadStatusesAccessAsync(ct))
                        .RunInViewContext(ViewContext, "Загрузка прав на смену статусов...");
                }

                AddDataHandlers();

                await View.AfterBackgroundOperationAsync(args, cancellationToken);
            }
            catch (Exception ex)
            {
                // On failure the error is saved and shown, and the view is not notified of
                // completion.
                ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
            }
        }

        private async Task LoadDictionaryRightsAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
        {
            // Dictionary rights are cached on the model the same way as status rights.
            if (Model.DictAccess != null)
            {
                await View.AfterBackgroundOperationAsync(args, cancellationToken);
                return;
            }
            try
            {
                if (Model.DictAccess == null)
                {
                    await TaskBuilder.FromAsync(async (ct) => await Model.LoadDictionariesAccessAsync(ct))
                    .RunInViewContext(ViewContext, "Загрузка прав на справочники...");
                }
                AddDataHandlers();

                await View.AfterBackgroundOperationAsync(args, cancellationToken);
            }
            catch (Exception ex)
            {
                // Reports a fixed message rather than the exception text, while still passing the
                // exception along.
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при получении прав на справочники", ex);
            }
        }

        /// <summary>
        /// Unlike the two loaders above, this one has no early return. It loads only when the data
        /// is missing, but it always reapplies the schema and notifies the view.
        /// </summary>
        private async Task LoadBpmsDivisionsRightsAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
        {
            try
            {
                if (Model.BPMSDivisionsAccess == null)
                {
                    await TaskBuilder.FromAsync(async (ct) => await Model.LoadBPMSDivisionsAsync(ct))
                        .RunInViewContext(ViewContext, "Загрузка прав на смену статусов (БП)...");
                }
                // Applies Model.BPMSDivisionsRightsVisualSchema to the access table on every call,
                // including when the table was already loaded.
                Svod.Utils.Structures.SvodEntityUtils.ConfigureTableByEntity(Model.BPMSDivisionsRightsVisualSchema, Model.BPMSDivisionsAccess);

                await View.AfterBackgroundOperationAsync(args, cancellationToken);
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
            }
        }

        private async Task AddGroupUsersFromExcelAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
        {
            try
            {
                // args.ObjectCodes carries the user codes to add to the group. The view is
                // notified only after the model call succeeds.
                await TaskBuilder.FromAsync(async (ct) => await Model.AddGroupUsersFromExcelAsync(args.ObjectCodes, ct))
                    .RunInViewContext(ViewContext, "Добавление пользователей в группу...");

                await View.AfterBackgroundOperationAsync(args, cancellationToken);
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
            }
        }
    }

}
