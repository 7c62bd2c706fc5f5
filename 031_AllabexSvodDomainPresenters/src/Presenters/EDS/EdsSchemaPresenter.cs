/*
 * Hosts child presenters inside tabs of an EDS schema view and refreshes the schema list after a
 * save. When the view raises LoadItem, the handler uses the item name to choose which child
 * presenter to open in the container it was given. The budget tree presenter is kept in a field,
 * so it is opened once and later reloaded with the current selection. The form list presenter is
 * resolved anew on each request. After saving, the open EDS schema list dictionary is reloaded
 * before the base save handling runs.
 */
using Allabex;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Types;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.EDS;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.DomainModels.EDS;

namespace Allabex.Svod.DomainPresenters.Presenters.EDS
{
	public class EdsSchemaPresenter : BaseSvodSimplePresenter<IEdsSchemaView, EdsSchemaModel>
	{
		#region Методы
		#region Private методы
	/// <summary>
	/// Null until the first BUDGET_TREE load. Until then, BUDGET_TREEREFRESH requests are ignored.
	/// </summary>
	BudgetHierarchyPresenter budgetHierarchyPresenter;
		#endregion
        #region Protected методы

		#endregion
		#region Public методы
        /// <summary>
        /// Подписаться на события наблюдаемого объекта
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            // The handler is attached after the base subscriptions, and UnsubscribeFromViewEvents
            // detaches it in the reverse order.
            View.LoadItem += View_LoadItem;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.LoadItem -= View_LoadItem;
            base.UnsubscribeFromViewEvents();
        }


        /// <summary>
        /// Загрузка отдельной вкладки
        /// </summary>
        private void View_LoadItem(IEdsSchemaView sender, LoadEdsSchemaItemEventArgs args)
        {
            switch (args.ItemName)
            {
                case "BUDGET_TREE":
                    {
                        // A repeated BUDGET_TREE request does nothing, even if its selection
                        // differs. New selections reach the tree only through BUDGET_TREEREFRESH.
                        if (budgetHierarchyPresenter == null)
                        {
                            budgetHierarchyPresenter = this.ResolveSimplePresenter<BudgetHierarchyPresenter>(new HostContainerContext(args.Container));
                            budgetHierarchyPresenter.BeginOpen(new BudgetHierarchyViewState { SelectedItems = args.SelectedOrganisationsBugets });
                        }
                    } break;
                case "BUDGET_TREEREFRESH":
                    {
                        if (budgetHierarchyPresenter != null)
                            budgetHierarchyPresenter.BeginReload(new BudgetHierarchyViewState { SelectedItems = args.SelectedOrganisationsBugets });
                    }break;
                case "FORM_LIST":
                    {
                        // The resolved presenter is not stored, so each FORM_LIST request resolves
                        // and opens a presenter again with the selected forms.
                        this.ResolveSimplePresenter<ReportStructGroupsDictionaryPresenter>(new HostContainerContext(args.Container)).BeginOpen(new FormListViewState { SelectedItems = args.SelectedForms });
                    } break;
                // Item names other than the three above are ignored.
                default:
                    break;
            }
        }
		#endregion
	    #region Объявление событий обертки стандартных событий выполняющие OnViewEvents при наступлении событий

        #endregion
        #region Обработчики внутренних событий

        public override void OnSaved(object sender, Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs.SaveCompleteEventArgs args)
        {
            // The list dictionary registered under "EDS_SCHEMA_LIST_MODEL" is reloaded before
            // base.OnSaved runs.
            BaseDictionaryPresenterTemplate<IBaseDictionaryView, BaseDictionaryModel>.TryReloadOpenedPresenter<BaseDictionaryPresenter, BaseDictionaryModel, IBaseDictionaryView>(DataSource, "EDS_SCHEMA_LIST_MODEL");
            
            base.OnSaved(sender, args);
        }
        #endregion
		#endregion

	}
}
