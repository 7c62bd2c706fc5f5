/*
 * Handles the planner filter view's LOAD_ENTITY event by opening a budget selector inside the host
 * container supplied with the event. It opens the budget hierarchy tree when the event flag is
 * true and the budget type dictionary otherwise. Both are opened with a schedule view state, and
 * every other event goes to the base handler.
 */
using System;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Core.Views.Abstract;
using Allabex.Svod.DomainModels.Schedule;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Storage;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Schedule;

// ==================== Allabex.Svod.DomainPresenters.Presenters.Schedule.PlannerFilterPresenter ==================== //
namespace Allabex.Svod.DomainPresenters.Presenters.Schedule
{
    [KnownViewType(typeof(IPlannerFilterView))]
    [KnownEntityID("PLANNER")]
    public class PlannerFilterPresenter : Presenter
    {
        #region constructors
        public PlannerFilterPresenter(string entityID) : base(entityID)
        {
        }
        #endregion constructors

        #region Methods

        #region DefaultViewUICallHandler
        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                #region LOAD_ENTITY
                case "LOAD_ENTITY":
                    // Event data holds the host container at index 1 and the hierarchy flag at
                    // index 2; index 0 is not read here.
                    IHostContainer hostContainer = (IHostContainer)((ViewEventArgs<object[]>)e).Data[1];
                    bool isBudgetHierarchy = (bool)((ViewEventArgs<object[]>)e).Data[2];
                    if (isBudgetHierarchy)
                    {
                        using (BudgetHierarchyPresenter presenter = this.ResolvePresenter<BudgetHierarchyPresenter>())
                        {
                            // The hierarchy opens without outcomes, and its version is today's
                            // date taken at the moment of the call.
                            presenter.BeginOpen(new HostContainerContext(hostContainer), new ScheduleViewState(), new BudgetHierarchyIdentifier
                            {
                                Mode = BudgetHierarchyMode.WithoutOutcomes,
                                Version = DateTime.Today
                            });
                        }
                    }
                    else
                    {                        
                        // The dictionary presenter is bound to the host container when it is
                        // resolved, so BeginOpen needs only the view state. Unlike the hierarchy
                        // branch, it is not wrapped in a using block.
                        DictionaryPresenter presenter = this.ResolveSimplePresenter<DictionaryPresenter>("DICTIONARY_BUDG_TYPE", new HostContainerContext(hostContainer));                        
                        presenter.BeginOpen(new ScheduleViewState());
                    }
                    break;

                #endregion LOAD_ENTITY
                default:
                    base.DefaultViewUICallHandler(sender, e);
                    break;
            }
        }        
        #endregion DefaultViewUICallHandler

        #endregion Methods
    }
}
