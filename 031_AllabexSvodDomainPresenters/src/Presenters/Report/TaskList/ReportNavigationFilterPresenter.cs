/*
 * Presenter for the report navigation filter view that answers its two load requests: building the
 * organization and budget tree for a chosen version, and loading the list of forms. Handlers are
 * attached in SubscribeToViewEvents and detached in UnsubscribeFromViewEvents. Each handler runs
 * its data calls through TaskBuilder in the view context with a progress message, then hands the
 * results back through the view's AfterLoad methods. Failures are caught and shown instead of
 * being passed to the caller.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.ReportStruct;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Report.TaskList;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    public class ReportNavigationFilterPresenter :
        BaseDictionaryPresenter<IReportNavigationFilterView, ReportNavigationFilterModel>
    {
        /// <summary>
        /// Merges the raw user tree with the budget, organization and organization type
        /// dictionaries.
        /// </summary>
        private readonly BudgetTreeBuilder m_budgetTreeBuilder;

        public ReportNavigationFilterPresenter(
            BaseDictionaryPresenterDeps<IReportNavigationFilterView, ReportNavigationFilterModel> deps,
            BudgetTreeBuilder budgetTreeBuilder
        )
            : base(deps)
        {
            m_budgetTreeBuilder = budgetTreeBuilder;
        }

        protected override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            // Attached after the base subscriptions so the base handlers are in place first.
            View.LoadBudgetTreeAsync += View_LoadBudgetTreeAsync;
            View.LoadFormsAsync += View_LoadFormsAsync;
        }
        protected override void UnsubscribeFromViewEvents()
        {
            // Detached in reverse order of subscription, before the base class removes its own
            // handlers.
            View.LoadBudgetTreeAsync -= View_LoadBudgetTreeAsync;
            View.LoadFormsAsync -= View_LoadFormsAsync;

            base.UnsubscribeFromViewEvents();
        }

        private async Task View_LoadBudgetTreeAsync(
            IReportNavigationFilterView sender,
            LoadBudgetHierarchyVersionEventArgs args,
            CancellationToken token
        )
        {
            try
            {
                // Stays null when no version row is found, which skips all tree loading below.
                DateTime? date = null;
                var versionLink = args.VersionLink;
                var versions = await TaskBuilder.FromAsync(ct => LoadDataProxy.GetBudgetTreeVersionsListAsync(DataSource, ct))
                    .RunInViewContext(ViewContext, "Загрузка версий дерева организаций и бюджетов...");

                DataTable tree = null;
                if (versions.Rows.Count > 0)
                {
                    // A link of 0 means no version was requested, so the version list is sorted by
                    // [DATE] descending to pick the most recent one. For example, with dates 2 and
                    // 5, the version dated 5 is taken along with its link.
                    if (versionLink == 0)
                    {
                        var dr = versions.SelectRow(string.Empty, "[DATE] DESC");
                        if (dr != null)
                        {
                            versionLink = dr.GetValue("LINK_HISTORY", 0);
                            date = dr.GetValue("DATE", default(DateTime));
                        }
                    }
                    else
                    {
                        // When a link was requested, the version is looked up only to get its
                        // date. An unknown link leaves date null, so no tree is built, but the
                        // link is still returned to the view.
                        var dr = versions.SelectRow($"[LINK_HISTORY] = {versionLink}", string.Empty);
                        if (dr != null)
                        {
                            date = dr.GetValue("DATE", default(DateTime));
                        }
                    }
                }

                if (date != null)
                {
                    var budgets = await TaskBuilder.FromAsync(ct => LoadDataProxy.GetDictBudgetsAsync(DataSource, default, ct))
                        .RunInViewContext(ViewContext, "Загрузка справочника бюджетов...");
                    // Organizations are loaded as of the selected version's date, so the tree
                    // reflects that version.
                    var organizations = await TaskBuilder.FromAsync(ct => LoadDataProxy.GetDictOrganizationsAsync(DataSource, default, date, ct))
                        .RunInViewContext(ViewContext, "Загрузка справочника организаций...");
                    var organizationTypes = await TaskBuilder.FromAsync(ct => LoadDataProxy.GetDictOrgTypesAsync(DataSource, default, ct))
                        .RunInViewContext(ViewContext, "Загрузка справочника типов организаций...");

                    tree = await TaskBuilder.FromAsync(ct => LoadDataProxy.GetBudgetTreeForUserAsync(DataSource, versionLink, ct))
                        .RunInViewContext(ViewContext, "Загрузка дерева организаций и бюджетов...");

                    // Replaces the raw tree with the configured table built from the three
                    // dictionaries.
                    tree = await TaskBuilder.FromAsync(ct => m_budgetTreeBuilder
                            .ConfigureVersionsTableAsync(DataSource, tree, budgets, organizations, organizationTypes, ct))
                        .RunInViewContext(ViewContext, "Загрузка дерева организаций и бюджетов...");
                }

                // Reached even when the tree is null, so the view always gets the version list and
                // the link that was used.
                View.AfterLoadBudgetTree(versions, tree, versionLink);
            }
            catch (Exception e)
            {
                // After an error the view's AfterLoadBudgetTree is not called.
                ExceptionUtils.SaveAndShowError(e.Message, e);
            }
        }

        private async Task View_LoadFormsAsync(IReportNavigationFilterView sender, EventArgs args, CancellationToken token)
        {
            try
            {
                var dt = await TaskBuilder.FromAsync(ct => LoadDataProxy.GetDictFormsAsync(DataSource, default, ct))
                    .RunInViewContext(ViewContext, "Загрузка списка форм...");

                // The form table is configured before the view receives it.
                ReportStructDictionaryModel.ConfigureFormList(dt);

                View.AfterLoadForms(dt);
            }
            catch (Exception e)
            {
                ExceptionUtils.SaveAndShowError(e.Message, e);
            }
        }
    }
}
