/*
 * Ties a sidewall selection view of type ISidewallSelectionView2 to a SidewallSelectionModel2
 * through BaseSvodSimplePresenter. It adds no handlers or state, so all its behaviour comes from
 * the base class.
 */
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainObjects;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Selection;
using Allabex.Svod.Views.UI.Selection;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.Views.UI.Selection.Sidewall;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;

namespace Allabex.Svod.DomainPresenters.Presenters.Selection
{
    public class SidewallSelectionPresenter2
        : BaseSvodSimplePresenter<ISidewallSelectionView2, SidewallSelectionModel2>
    {
        /// <summary>
        /// Takes the model from the caller and hands it straight to the base class; nothing else is
        /// set up here.
        /// </summary>
        public SidewallSelectionPresenter2(SidewallSelectionModel2 model)
            : base(model)
        {
        }
    }
}
