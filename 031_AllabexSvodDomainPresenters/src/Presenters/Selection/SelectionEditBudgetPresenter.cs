/*
 * Presents the budget part of a selection edit view. It wires three view requests, each to a
 * handler that opens a nested presenter inside the container carried by the event args. One
 * handler opens a budget hierarchy tree and two open dictionaries. After each nested presenter
 * raises OutcomeOpened, the handler calls back into the requesting view so the view can react to
 * the opened content.
 */
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Events;
using Allabex.Core.Identifiers;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Selection;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.Views;
using Allabex.Svod.Views.UI.Selection;
using Allabex.Svod.Views.ViewStates.Selection;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Svod.DomainPresenters.Presenters.Selection
{
  [KnownViewType(typeof(ISelectionEditBudgetView))]
  [KnownModelType(typeof(SelectionEditBudgetModel))]
  public class SelectionEditBudgetPresenter : BaseSvodPresenter<ISelectionEditBudgetView>
  {
    public SelectionEditBudgetPresenter(string entityID)
      : base(entityID)
    {
    }

    public override void OnSubscribeViewEvents(ISelectionEditBudgetView view)
    {
      // The base subscription runs before this class adds its own handlers, and the unsubscribe
      // override reverses this order.
      base.OnSubscribeViewEvents(view);
      view.OpenTree += view_OpenTree;
      view.OpenBudgetDictionary += view_OpenBudgetDictionary;
      view.OpenOrganizationDictionary += view_OpenOrganizationDictionary;
    }

    public override void UnsubscribeFromViewEvents(IView view)
    {
      // This cast throws InvalidCastException if the view passed in does not implement
      // ISelectionEditBudgetView.
      ISelectionEditBudgetView sender = (ISelectionEditBudgetView)view;
      sender.OpenTree -= view_OpenTree;
      sender.OpenBudgetDictionary -= view_OpenBudgetDictionary;
      sender.OpenOrganizationDictionary -= view_OpenOrganizationDictionary;
      base.UnsubscribeFromViewEvents(view);
    }

    void view_OpenTree(ISelectionEditBudgetView sender, OpenSelectionEditDictionaryEventArgs args)
    {
      // Wrapping args.Container in a HostContainerContext places the nested presenter's view
      // inside the container that the requesting view supplied.
      ViewContext context = new HostContainerContext(args.Container);
      // The using block disposes the hierarchy presenter when the block ends, after BeginOpen has
      // been called and the OutcomeOpened handler attached.
      using (BudgetHierarchyPresenter presenter = this.ResolvePresenter<BudgetHierarchyPresenter>())
      {
        // The tree opens with a selection view state and an identifier in
        // BudgetHierarchyMode.MajorParts.
        presenter.BeginOpen(context, new BudgetHierarchySelectionViewState(), new BudgetHierarchyIdentifier() {Mode = BudgetHierarchyMode.MajorParts});
        presenter.OutcomeOpened += (s1, e1) => sender.AfterTreeOpened();
      }
    }

    void view_OpenBudgetDictionary(ISelectionEditBudgetView sender, OpenSelectionEditDictionaryEventArgs args)
    {
      // The two dictionary handlers differ only in the key string passed here and in which After
      // callback the view receives.
      DictionaryPresenter presenter = this.ResolveSimplePresenter<DictionaryPresenter>("DICTIONARY_BUDG",
                 new DictionaryIdentifier(),
                 new HostContainerContext(args.Container));

      presenter.BeginOpen(new BudgetHierarchySelectionViewState());
      // The handler is attached after BeginOpen, and it tells the view once the dictionary outcome
      // has opened.
      presenter.OutcomeOpened += (s1, e1) => sender.AfterBudgetDictionaryOpened();
    }

    void view_OpenOrganizationDictionary(ISelectionEditBudgetView sender, OpenSelectionEditDictionaryEventArgs args)
    {
      DictionaryPresenter presenter = this.ResolveSimplePresenter<DictionaryPresenter>("DICTIONARY_UCHR",
                 new DictionaryIdentifier(),
                 new HostContainerContext(args.Container));

      presenter.BeginOpen(new BudgetHierarchySelectionViewState());
      presenter.OutcomeOpened += (s1, e1) => sender.AfterOrganizationDictionaryOpened();
    }
  }
}
