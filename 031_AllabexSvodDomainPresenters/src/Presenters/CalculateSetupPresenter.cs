/*
 * Hosts three tabs of the calculation setup and, when the view asks, opens the matching presenter
 * inside a tab. Subscribing connects the view's OpenTab event to View_OpenTab, and unsubscribing
 * removes that handler before the base cleanup runs. Tab 0 opens the rule groups, tab 1 the form
 * options list and tab 2 the address book. Each gets a new identifier and a context built from the
 * container the view supplied.
 */
namespace Allabex.Svod.DomainPresenters.Presenters
{
    using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
    using Allabex.Core.Identifiers;
    using Allabex.Core.Views.Abstract.HostContainer;
    using Allabex.Core.Views.Abstract.ViewContext;
    using Allabex.Svod.DomainModels;
    using Allabex.Svod.DomainObjects.ModelIdentifiers;
    using Allabex.Svod.Utils.Constants;
    using Allabex.Svod.Views.UI;

    public class CalculateSetupPresenter : BaseSvodSimplePresenter<ICalculateSetupView, CalculateSetupModel>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            // The handler is added after the base subscriptions and removed before them, so it is
            // attached only while the base subscriptions are.
            View.OpenTab += View_OpenTab;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.OpenTab -= View_OpenTab;

            base.UnsubscribeFromViewEvents();
        }

        private void View_OpenTab(int tabNum, IHostContainer container)
        {
            // The context built here is passed to whichever presenter the tab number selects.
            var tabContext = new HostContainerContext(container);

            // Any tab number other than 0, 1 or 2 opens nothing.
            switch (tabNum)
            {
                case 0:
                    {
                        var identifier = new CalculateRuleGroupIdentifier();
                        var presenter = this.ResolveSimplePresenter<CalculateRuleGroupPresenter>(identifier, tabContext);
                        presenter.BeginOpen();

                        break;
                    }
                case 1:
                    {
                        var identifier = new CalculateFormOptListIdentifier();
                        var presenter = this.ResolveSimplePresenter<CalculateFormOptListPresenter>(identifier, tabContext);
                        presenter.BeginOpen();
                        
                        break;
                    }

                case 2:
                    {
                        var identifier = new CalculateAddrBookIdentifier();
                        var presenter = this.ResolveSimplePresenter<CalculateAddrBookPresenter>(identifier, tabContext);
                        presenter.BeginOpen();

                        break;
                    }
            }
        }
    }
}
