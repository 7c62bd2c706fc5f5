/*
 * Hosts the calculation plan screen and fills its tabs on demand. When the view raises OpenTab,
 * the tab number picks a presenter, which is resolved into the given host container and opened.
 * Tab 0 holds rule groups, tab 1 the form settings list and tab 2 the address book.
 */
using Allabex.Core.DomainControllers.Abstract.Events;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Objects;
using Allabex.Svod.DomainModels.CalculateOptions;
using Allabex.Svod.Views.UI.CalculateOptions;


namespace Allabex.Svod.DomainPresenters.Presenters.CalculateOptions
{
    /// <summary>
    /// Предетер плана расчета
    /// </summary>
    public class CalculateSetupPresenter : BaseSvodSimplePresenter<ICalculateSetupView, CalculateSetupModel>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.OpenTab += View_OpenTab;
        }

        public override void UnsubscribeFromViewEvents()
        {
            // Detached before the base unsubscribe, the reverse of the subscribe order, so the
            // handler does not stay attached to the view.
            View.OpenTab -= View_OpenTab;
            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Открытие новой вкладки
        /// </summary>
        /// <param name="tabNum"></param>
        /// <param name="container"></param>
        private void View_OpenTab(int tabNum, IHostContainer container)
        {
            HostContainerContext viewContext = new HostContainerContext(container);
            // Tab numbers other than 0, 1 and 2 open nothing.
            switch (tabNum)
            {
                case 0:
                    this.ResolveSimplePresenter<CalculateRuleGroupPresenter>(viewContext).BeginOpen();
                    break;

                case 1:
                    this.ResolveSimplePresenter<CalculateFormOptListPresenter>(viewContext).BeginOpen();
                    break;

                case 2:
                    this.ResolveSimplePresenter<CalculateAddrBookPresenter>(viewContext).BeginOpen();
                    break;
            }
        }
    }

    
}
