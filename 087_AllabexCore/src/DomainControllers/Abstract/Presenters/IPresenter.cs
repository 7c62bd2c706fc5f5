using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.UI.Abstract;
using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// A presenter as its host and other presenters see it: its view, model, view context and data source.
    /// </summary>
    public interface IPresenter
    {
        IView View { get; }

        IBaseModel Model { get; }

        ViewContext ViewContext { get; }

        DataSource DataSource { get; }

#if NETCOREAPP
        // a default member: net48 has none, and only the net10.0 parts reload presenters this way
        /// <summary>
        /// Loads the presenter's outcome again and redraws its view, the view's context first changed by
        /// <paramref name="viewContextOverride"/> (the async presenters do; for others a reload in this form is shown in no part).
        /// </summary>
        System.Threading.Tasks.Task ReloadAsync(Allabex.Core.Views.Abstract.ViewContext.ViewContextOverride viewContextOverride = null,
            Allabex.Core.Views.ViewStates.IViewState viewState = null, Allabex.Core.Identifiers.IOutcomeIdentifier outcomeIdentifier = null,
            System.Action<Allabex.Core.Identifiers.IOutcomeIdentifier, Allabex.Core.Identifiers.IOutcomeIdentifier> outcomeChanged = null,
            System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            throw new System.NotSupportedException("A reload of this presenter in the form of the async presenters is shown in no part.");
        }
#endif
    }
}
