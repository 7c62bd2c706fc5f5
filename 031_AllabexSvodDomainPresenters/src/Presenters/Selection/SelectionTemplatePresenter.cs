/*
 * Serves the selection templates window and adds loading of a budget and organization tree for a
 * chosen tree version to the base dictionary presenter. When the view raises LoadBudgetTreeAsync,
 * the handler fetches the version list and resolves the version link and its date. It then loads
 * budgets, organizations as of that date and organization types, fetches the tree for the version
 * and has the BudgetTreeBuilder complete it. Each load runs in turn through the view context with
 * its own progress caption, and the result goes back to the view.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainModels.Selection;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Selection;
using System;
using System.Data;
using System.Data.Common;

namespace Allabex.Svod.DomainPresenters.Presenters.Selection;

//
// Summary:
//     Контроллер окна Шаблоны фильтров
public class SelectionTemplatePresenter : BaseDictionaryPresenter<ISelectionTemplateView, SelectionTemplateModel>
{
    /// <summary>
    /// Turns the raw tree into the table shown in the view, using the dictionary tables loaded in
    /// the handler.
    /// </summary>
    private readonly BudgetTreeBuilder m_budgetTreeBuilder;

    public SelectionTemplatePresenter(BaseDictionaryPresenterDeps<ISelectionTemplateView, SelectionTemplateModel> deps, BudgetTreeBuilder budgetTreeBuilder)
        : base(deps)
    {
        m_budgetTreeBuilder = budgetTreeBuilder;
    }

    protected override void SubscribeToViewEvents()
    {
        base.SubscribeToViewEvents();
        // The handler is attached after the base subscriptions and detached before the base ones,
        // so the two methods undo each other in reverse order.
        base.View.LoadBudgetTreeAsync += View_LoadBudgetTreeAsync;
    }

    protected override void UnsubscribeFromViewEvents()
    {
        base.View.LoadBudgetTreeAsync -= View_LoadBudgetTreeAsync;
        base.UnsubscribeFromViewEvents();
    }

    private async System.Threading.Tasks.Task View_LoadBudgetTreeAsync(ISelectionTemplateView sender, LoadBudgetHierarchyVersionEventArgs args, System.Threading.CancellationToken token)
    {
        try
        {
            DateTime? date = null;
            System.Data.DataTable? tree = null;
            int versionLink = args.VersionLink;
            // The version list is always loaded, because the view receives it together with the
            // tree.
            System.Data.DataTable versions = await Core.Views.Multithreading.TaskBuilderViewContextExtensions.RunInViewContext(Core.Views.Multithreading.TaskBuilder.FromAsync(ct => LoadDataProxy.GetBudgetTreeVersionsListAsync(base.DataSource, ct)), base.ViewContext, "Загрузка версий дерева организаций и бюджетов...");
            if (versions.Rows.Count > 0)
            {
                if (versionLink == 0)
                {
                    // A link of 0 means no version was chosen; the rows are searched unfiltered in
                    // descending DATE order, and the row found supplies both the link and the
                    // date.
                    System.Data.DataRow? dataRow = versions.SelectRow(string.Empty, "[DATE] DESC");
                    if (dataRow != null)
                    {
                        versionLink = dataRow.GetValue("LINK_HISTORY", 0);
                        date = dataRow.GetValue<DateTime>("DATE");
                    }
                }
                else
                {
                    // An explicit link only needs its date looked up; if no row matches, date
                    // stays null and the link is still passed back to the view unchanged.
                    System.Data.DataRow? dataRow2 = versions.SelectRow($"[{"LINK_HISTORY"}] = {versionLink}");
                    if (dataRow2 != null)
                    {
                        date = dataRow2.GetValue<DateTime>("DATE");
                    }
                }
            }

            // With no date, from an empty version list or no matching row, every dictionary and
            // tree load is skipped and tree stays null.
            if (date.HasValue)
            {
                DateTime targetDate = date.Value;
                System.Data.DataTable budgets = await Core.Views.Multithreading.TaskBuilderViewContextExtensions.RunInViewContext(Core.Views.Multithreading.TaskBuilder.FromAsync(async ct => await LoadDataProxy.GetDictBudgetsAsync(base.DataSource, null, ct)), base.ViewContext, "Загрузка справочника бюджетов...");
                // Only organizations are loaded as of the version date; targetDate holds
                // date.Value as a non-nullable value for the lambda to capture.
                System.Data.DataTable organizations = await Core.Views.Multithreading.TaskBuilderViewContextExtensions.RunInViewContext(Core.Views.Multithreading.TaskBuilder.FromAsync(ct => LoadDataProxy.GetDictOrganizationsAsync(base.DataSource, null, targetDate, ct)), base.ViewContext, "Загрузка справочника организаций...");
                System.Data.DataTable organizationTypes = await Core.Views.Multithreading.TaskBuilderViewContextExtensions.RunInViewContext(Core.Views.Multithreading.TaskBuilder.FromAsync(async ct => await LoadDataProxy.GetDictOrgTypesAsync(base.DataSource, null, ct)), base.ViewContext, "Загрузка справочника типов организаций...");
                tree = await Core.Views.Multithreading.TaskBuilderViewContextExtensions.RunInViewContext(Core.Views.Multithreading.TaskBuilder.FromAsync(ct => LoadDataProxy.GetBudgetTreeForUserAsync(base.DataSource, versionLink, ct)), base.ViewContext, "Загрузка дерева организаций и бюджетов...");
                // The second load replaces the raw tree with the builder's result and needs the
                // three dictionaries above, so it must come after them.
                tree = await Core.Views.Multithreading.TaskBuilderViewContextExtensions.RunInViewContext(Core.Views.Multithreading.TaskBuilder.FromAsync(ct => m_budgetTreeBuilder.ConfigureVersionsTableAsync(base.DataSource, tree, budgets, organizations, organizationTypes, ct)), base.ViewContext, "Загрузка дерева организаций и бюджетов...");
            }

            // Reached on every path without an exception, even when tree is null.
            base.View.AfterLoadBudgetTree(versions, tree, versionLink);
        }
        catch (Exception e)
        {
            // A failure at any step skips AfterLoadBudgetTree, so the view gets no data and the
            // error is saved and shown instead.
            ExceptionUtils.SaveAndShowError(e.Message, e);
        }
    }
}
