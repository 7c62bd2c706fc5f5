/*
 * Runs a budget-hierarchy import dialog as two background commands, both reporting progress
 * through OnProgress. The view's New event runs the model's Analyze with the event's string data
 * and then binds the grid. The Import event runs the model's Import. An import that returns
 * ErrorID 0 closes the dialog and passes its protocol to a BudgetHierarchyPresenter already shown
 * for the same DataSource, which then reloads.
 */
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Core.DomainControllers.Abstract.Multithreading;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    public class BudgetHierarchyImportPresenter : BaseSvodSimplePresenter<IBudgetHierarchyImportView, BudgetHierarchyImportModel>
    {
        /// <summary>
        /// Each handler added here is removed again in UnsubscribeFromViewEvents, so the two
        /// methods must be kept in step.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            View.Import += ViewOnImport;
            View.New += ViewOnNew;

            base.SubscribeToViewEvents();
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.Import -= ViewOnImport;
            View.New -= ViewOnNew;

            base.UnsubscribeFromViewEvents();
        }

        private void ViewOnImport(IBaseSvodImportView sender, ViewEventArgs<string> args)
        {
            var context = BghInViewContextBuilder.FromBackgroundCommand(SimpleModel.Import);
            context.OnCompleted((s, e) =>
            {
                // Cancelled or failed runs leave the dialog open, and this handler does nothing
                // more for them.
                if (e != CompleteState.Success)
                {
                    return;
                }
                // The as-cast gives null when the background result is not a SvodSaveResult, which
                // skips the follow-up just as a nonzero ErrorID does.
                var result = ((BackgroundHandler)s).Result as SvodSaveResult;
                if (result != null && result.ErrorID == 0)
                {
                    View.CloseView();
                    // The hierarchy presenter is refreshed only if one is already shown for this
                    // DataSource; none is opened otherwise.
                    if (DomainProvider.IsModelPresented<BudgetHierarchyPresenter>(DataSource))
                    {
                        var presenter = DomainResolvingMixin.ResolveSimplePresenter<BudgetHierarchyPresenter>(this);
                        presenter.View.ShowHtmlProtocol(result.Protocol);
                        presenter.BeginReload();
                    }
                }
            });
            context.OnProgress(OnProgress);

            BeginBackgroundCommand("Импорт дерева организаций и бюджетов...", context);
        }

        private void ViewOnNew(IBaseSvodImportView sender, ViewEventArgs<string> e)
        {
            var context = BghInViewContextBuilder.FromBackgroundCommand(SimpleModel.Analyze, e.Data);
            // View?. skips binding if the view is null by the time analysis completes; BindGrid
            // gets true only for CompleteState.Success.
            context.OnCompleted((s, c) => { View?.BindGrid(c == CompleteState.Success); });
            context.OnProgress(OnProgress);
            BeginBackgroundCommand("Анализ файла...", context);
        }
    }
}
