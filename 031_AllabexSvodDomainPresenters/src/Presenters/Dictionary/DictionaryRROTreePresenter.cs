/*
 * Presenter that loads a tree for the model's selected history link in a background command when
 * the view raises GetTree. The view's unsaved-changes flag is read before loading and handed back
 * after completion. The view's edit state then stays as it was, and AfterGetTree is called once
 * the model's Tree has been replaced.
 */
using System.Collections.Generic;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.Utils.Utils;
using Allabex.Core.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    public class DictionaryRROTreePresenter : BaseSvodSimplePresenter<IDictionaryRROTreeView, DictionaryRROTreeModel>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.GetTree += View_GetTree;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.GetTree -= View_GetTree;
            base.UnsubscribeFromViewEvents();
        }

        private void View_GetTree(IDictionaryRROTreeView sender, ViewEventArgs args)
        {
            // The flag is set in the background handler and read in the completion callback, so it
            // carries the view's edit state across the reload.
            var changes = false;
            BeginBackgroundCommand("Получение дерева...", new BackgroundHandlerInViewContextBuilder(
                (bgHandler, out result, parameters) =>
                {
                    result = null;
                    changes = View.HaveChanges;
                    // The tree always comes from SelectedHistoryLink, so the model must have that
                    // link set before the view raises GetTree.
                    SimpleModel.Tree = SimpleModel.GetTree(SimpleModel.SelectedHistoryLink);
                    return true;
                }).OnCompleted((s, e) =>
                {
                    View.SetEditState(changes);
                    View.AfterGetTree();
                }));
        }
    }
}
