/*
 * Opens a single schema view and fills its nested areas on demand. When the view raises LoadItem,
 * the item name chooses what to open in the supplied container: "BUDGET_TREE" opens a budget
 * hierarchy with the selected organisation budgets preselected, and "FORM_LIST" opens a dictionary
 * group with the selected forms preselected. Any other name does nothing. After a save, the schema
 * list is reloaded through EdsSchemaListPresenter.Reload before the base save handling runs.
 */
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Events;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainModels;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.RoutedContainer;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.Dictionary;
using Allabex.Svod.DomainObjects.EdsSchema;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.SimplePresenters.Dictionary;
using Allabex.Svod.Prototypes.DomainObjects.EdsSchema;
using Allabex.Svod.Views.RoutedContainer.EdsSchema.EdsSchema;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.ViewStates;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    public class EdsSchemaPresenter : BaseSvodSimplePresenter<IEdsSchemaView, EdsSchemaModel>
    {
        #region Overrides of DomainEventsEnablingPresenter

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            this.View.LoadItem += new Core.Views.Events.ViewEventHandler<IEdsSchemaView, Svod.Views.UI.LoadEdsSchemaItemEventArgs>(View_LoadItem);
        }

        public override void UnsubscribeFromViewEvents()
        {
            this.View.LoadItem -= new Core.Views.Events.ViewEventHandler<IEdsSchemaView, Svod.Views.UI.LoadEdsSchemaItemEventArgs>(View_LoadItem);
            base.UnsubscribeFromViewEvents();
        }

        private void View_LoadItem(IEdsSchemaView sender, Svod.Views.UI.LoadEdsSchemaItemEventArgs args)
        {
            switch (args.ItemName)
            {
                case "BUDGET_TREE":
                    // The using statement disposes the budget hierarchy presenter as soon as
                    // BeginOpen returns. The nested view context places its view inside
                    // args.Container.
                    using (BudgetHierarchyPresenter presenter = this.ResolvePresenter<BudgetHierarchyPresenter>())
                        presenter.BeginOpen(new NestedViewContext(args.Container, null, null), new BudgetHierarchyViewState { SelectedItems = args.SelectedOrganisationsBugets });
                    break;
                case "FORM_LIST":
                    // Here the nested context is given when the presenter is resolved rather than
                    // when it is opened, and this presenter is not disposed.
                    DictionaryGroupPresenter dictionaryGroupPresenter =
                    this.ResolveSimplePresenter<DictionaryGroupPresenter>(new NestedViewContext(args.Container, null, null));
                    dictionaryGroupPresenter.BeginOpen(new FormListViewState { SelectedItems = args.SelectedForms });
                    break;
                // Unrecognised item names are ignored without an error.
                default:
                    break;

            }
        }

        #endregion

        #region Overrides of BaseSvodSimplePresenter<IEdsSchemaView,EdsSchemaModel>

        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            // Refreshes the schema list so that it shows the saved schema; this runs before the
            // base OnSaved.
            EdsSchemaListPresenter.Reload(this.DataSource);
            base.OnSaved(sender, args);
        }

        #endregion
    }
}
